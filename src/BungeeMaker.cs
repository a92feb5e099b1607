/*
 * Builds a chain of jointed link objects between this object and otherPlayer at startup, then each
 * frame redraws it as a smoothed line whose colour shows the strain. Start spawns the links a
 * quarter unit apart, joins each link's ConfigurableJoint to the previous body, and joins
 * otherPlayer's joint to the last link. Update reads the list that Start filled. Smooth and
 * DrawLine turn the link midpoints into LineRenderer positions.
 */
using UnityEngine;
using System.Collections.Generic;

public class BungeeMaker : MonoBehaviour {

    [SerializeField]
    private Transform otherPlayer;
    [SerializeField]
    private GameObject link;
    [SerializeField]
    private Material unlit;
    private List<GameObject> bungee;

    void Start ()
    {
        bungee = new List<GameObject>();

        float dist = Vector3.Distance(transform.position, otherPlayer.position);

        // One link per quarter unit of starting distance: a gap of 3 units gives i from 0 to 11,
        // so 12 links.
        for (int i = 0; i < dist*4f; i++)
        {
            GameObject l = Instantiate(link);
            Vector3 pos = transform.position;// hard code offset
            pos = Vector3.MoveTowards(pos, otherPlayer.position, i*0.25f);
            pos.y += 0.25f;
            l.transform.position = pos;
            l.name = "Link " + i;
            if (i > 0)
            {
                l.GetComponent<ConfigurableJoint>().connectedBody = bungee[i - 1].GetComponent<Rigidbody>();
            }
            else
            {
                l.GetComponent<ConfigurableJoint>().connectedBody = GetComponent<Rigidbody>();
            }
            bungee.Add(l);
        }

        otherPlayer.GetComponent<ConfigurableJoint>().connectedBody = bungee[bungee.Count - 1].GetComponent<Rigidbody>();
	}
	
    void Update()
    {
        List<Vector3> pos = new List<Vector3>();
        float mag = 0;

        // Stops one short because each step pairs link i with link i+1, so n links give n-1
        // midpoints.
        for(int i = 0; i < bungee.Count - 1; i++)
        {
            if (bungee[i])
            {
                bungee[i].transform.LookAt(bungee[i + 1].transform.position);
                Vector3 p = Vector3.Lerp(bungee[i].transform.position, bungee[i + 1].transform.position, 0.5f);

                pos.Add(p);

                mag += bungee[i].GetComponent<Joint>().currentForce.magnitude;
            }
        }

        // Summed joint force maps to colour: 0 is green, 2500 half way, 5000 or more red, since
        // Color.Lerp clamps its factor.
        GetComponent<LineRenderer>().material.color = Color.Lerp(Color.green, Color.red, mag/5000);

        for(int i = 0; i < 2; i++)
        {
            List<Vector3> p2 = Smooth(pos);

            if(p2 != null)
            {
                pos = p2;
            }
        }

        DrawLine(pos);
    }

    /// <summary>
    /// Keeps both end points and replaces the inside with the midpoint of each neighbouring pair,
    /// so n points give n+1 (5, then 6, then 7 over Update's two passes); an empty list gives null,
    /// which leaves pos unchanged.
    /// </summary>
    List<Vector3> Smooth(List<Vector3> list)
    {
        if (list.Count > 0)
        {
            List<Vector3> temp = new List<Vector3>();// Because we can't add to a foreach loop, and we wanna add
            temp.Add(list[0]);
            {
                for (int i = 0; i < list.Count - 1; i++)
                {
                    Vector3 p = Vector3.Lerp(list[i], list[i + 1], 0.5f);
                    temp.Add(p);
                }
                temp.Add(list[list.Count - 1]);
            }
            return temp;
        }
        return null;
    }

    void DrawLine(List<Vector3> list)
    {
        LineRenderer lr = GetComponent<LineRenderer>();

        lr.positionCount = list.Count;
        for(int i = 0; i < list.Count; i++)
        {
            lr.SetPosition(i, list[i]);
        }
    }
}
