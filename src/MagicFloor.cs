/*
 * Turns the floor red while any Player-tagged object touches it and white otherwise, by counting
 * collision enters and exits.
 */
using UnityEngine;

public class MagicFloor : MonoBehaviour {

    /// <summary>
    /// Number of Player-tagged objects in contact; with two touching it is 2 and stays red until
    /// both leave.
    /// </summary>
    int holding = 0;

    Material mat;

	// Use this for initialization
	void Start ()
    {
        mat = GetComponent<Renderer>().material;
	}
	
	// Update is called once per frame
	void Update ()
    {
	    if(holding > 0)
        {
            mat.color = Color.red;
        }
        else
        {
            mat.color = Color.white;
        }
	}

    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            ++holding;
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            --holding;
        }
    }
}
