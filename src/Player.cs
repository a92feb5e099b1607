/*
 * Player-controlled body driven by one of two joystick axis pairs, chosen by leftJoy. For its
 * first second it is kinematic and slides down from 20 units above its start. After that physics
 * is enabled, the stick sets the velocity directly each frame, and the model faces the move
 * direction.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Rigidbody))]
public class Player : MonoBehaviour {

	// Input Vars
    [SerializeField]
    private bool leftJoy;

    private string joyX;
    private string joyY;

    // Important Bits
    private Rigidbody playerRB;
    [SerializeField]
    private float PlayerMovementSpeed = 500 / 60f;
    [SerializeField]
    private GameObject playerModel;

    private float aliveTime;
    Vector3 startPos;
    Vector3 highPos;

    /// <summary>
    /// Read by Trigger to decide which side entered.
    /// </summary>
    public bool IsLeft
    {
        get
        {
            return leftJoy;
        }
    }

    // Use this for initialization
    void Start ()
    {
        aliveTime = 0;

        playerRB = GetComponent<Rigidbody>();

        if (leftJoy)
        {
            joyX = "HorizontalL";
            joyY = "VerticalL";
        }
        else
        {
            joyX = "HorizontalR";
            joyY = "VerticalR";
        }

        // Spawning animation
        startPos = transform.position;
        highPos = startPos + new Vector3(0, 20, 0);
    }

    // Update is called once per frame
    void Update ()
    {
        if(aliveTime <= 1.0f)
        {
            aliveTime += Time.deltaTime;
            
            GetComponent<Rigidbody>().isKinematic = true;

            // The factor runs from 1 to 0 as aliveTime rises, so the body starts at highPos and
            // ends at startPos; at 0.5 s it is 10 units up.
            transform.position = Vector3.Lerp(startPos, highPos, 1.0f - (aliveTime / 1.0f));
        }
        else
        {
            GetComponent<Rigidbody>().isKinematic = false;

            Vector3 move = new Vector3(Input.GetAxis(joyX), 0, Input.GetAxis(joyY));
            // Velocity is per second, so full stick gives about 8.3 units per second at any frame rate.
            playerRB.velocity = move * PlayerMovementSpeed;

            playerModel.transform.LookAt(transform.position + move);
        }
	}

}
