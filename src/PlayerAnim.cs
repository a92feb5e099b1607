using UnityEngine;

public class PlayerAnim : MonoBehaviour {

    [SerializeField]
    private Animator anim;
    private Rigidbody rb;

    // Use this for initialization
    void Start ()
    {
        rb = GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Below 0.1 units per second the player counts as standing still.
        if (rb.velocity.magnitude >= 0.1f)
        {
            anim.SetBool("Moving", true);
        }
        else
        {
            anim.SetBool("Moving", false);
        }
	}
}
