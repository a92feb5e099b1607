/*
 * Turns this object's BoxCollider into a 0.75 by 0.75 by 3.9 trigger. When a Player-tagged object
 * enters, it destroys every Bungee-tagged object, disables the Player script and CamTrack, and
 * pushes the player's parent. While that object stays inside, it is pulled down 25 units per
 * second.
 */
using UnityEngine;

public class ChainBreaker : MonoBehaviour {

	void Start ()
    {
        BoxCollider bc = GetComponent<BoxCollider>();
        bc.center = new Vector3(0,0,0);
        bc.isTrigger = true;

        float x = 0.75f;
        bc.size = new Vector3(x, x, 3.9f);
	}

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Vector3 pos = other.transform.position;
            pos.y -= Time.deltaTime * 25;
            other.transform.position = pos;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            GameObject[] GO = GameObject.FindGameObjectsWithTag("Bungee");

            foreach (GameObject g in GO)
            {
                Destroy(g);
            }

            // The Player and Rigidbody are looked up on the parent of the collider that entered,
            // not on the collider itself.
            if (other.transform.parent.GetComponent<Player>())
            {
                other.transform.parent.GetComponent<Player>().enabled = false;
            }
            if (other.transform.parent.GetComponent<Rigidbody>())
            {
                other.transform.parent.GetComponent<Rigidbody>().velocity = Vector2.zero;
            }

            CamTrack ct = (CamTrack)FindObjectOfType(typeof(CamTrack));
            if (ct)
            {
                ct.enabled = false;
            }

            Vector3 dir = transform.position - other.transform.position;
            dir = dir.normalized;
            // y is cleared after normalising, so the push is 5000 times only the flat part of the
            // unit vector toward this object's centre.
            dir.y = 0;

            if (other.transform.parent.GetComponent<Rigidbody>())
            {
                other.transform.parent.GetComponent<Rigidbody>().AddForce(dir * 5000);
            }
        }
    }
}
