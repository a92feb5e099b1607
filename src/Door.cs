/*
 * Pressure plate that opens a door once its player stands on it. With a partner plate set, both
 * plates must be held, and the second one entered opens both doors. Entering plays the press
 * animation forward and exiting plays it backward, but only until the door is open. Opening marks
 * both plates openDoor, swaps their block material, plays the door animations and disables the
 * door colliders.
 */
using UnityEngine;

public class Door : Trigger {

    [SerializeField]
    private GameObject DoorObjMine;
    [SerializeField]
    private GameObject DoorObjTheirs;

    [SerializeField]
    private Door PartnersPlate;

    /// <summary>
    /// Read by the partner plate to tell whether this plate is held.
    /// </summary>
    public bool containMyPlayer;
    public bool openDoor;
    Animation OpenDoorAnimMine;
    Animation OpenDoorAnimParnter;
    Animation platePressedAnim;

    [SerializeField]
    AudioSource                 audioSource;

    [SerializeField]
    Material PlatePressedMat;
    [SerializeField]
    Material PlateActivatedMat;

    Renderer myPlateRend;
    Renderer myBlockRend;

    public bool deletCol = true;

    [SerializeField]
    GameObject colliderToSpawn;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        OpenDoorAnimMine = DoorObjMine.GetComponent<Animation>();
        if (PartnersPlate != null)
            OpenDoorAnimParnter = DoorObjTheirs.GetComponent<Animation>();

        // Expects child objects named PressurePad and PressureBlock.
        myPlateRend = transform.Find("PressurePad").GetComponent<Renderer>();
        myBlockRend = transform.Find("PressureBlock").GetComponent<Renderer>();
        platePressedAnim = GetComponent<Animation>();
    }

    protected override void PlayerEntered(bool isLeft)
    {
        base.PlayerEntered(isLeft);
        containMyPlayer = true;

        myPlateRend.material = PlateActivatedMat;

        if (!openDoor)
        {
            platePressedAnim["Press"].normalizedSpeed = 1;
            platePressedAnim.Play();

            if (audioSource)
                audioSource.Play();
        }


        if (PartnersPlate != null)
        {
            // The second plate entered opens both doors; openDoor then stops either plate from
            // opening again or replaying its press.
            if (PartnersPlate.containMyPlayer && !openDoor)
            {
                // if I can open the door
                openDoor = true;

                applyBlockPressedMat();
                if (PartnersPlate != null)
                {
                    PartnersPlate.openDoor = true;
                    PartnersPlate.applyBlockPressedMat();

                    if (OpenDoorAnimParnter)
                    {
                        OpenDoorAnimParnter.Play();
                    }
                    DisableCollision(DoorObjTheirs);
                }

                // Activate the door
                OpenDoorAnimMine.Play();
                DisableCollision(DoorObjMine);
            }
        }
        else if (!openDoor)
        {
            openDoor = true;

            applyBlockPressedMat();

            OpenDoorAnimMine.Play();
            DisableCollision(DoorObjMine);
        }
    }

    protected override void PlayerExited(bool isLeft)
    {
        base.PlayerExited(isLeft);
        containMyPlayer = false;

        if (!openDoor)
        {
            myPlateRend.material = PlatePressedMat;
            // Negative speed plays Press in reverse, raising the plate.
            platePressedAnim["Press"].normalizedSpeed = -1;
            platePressedAnim.Play();

            if (audioSource)
                audioSource.Play();
        }
    }

    public void applyBlockPressedMat()
    {
        myBlockRend.material = PlateActivatedMat;
    }

    /// <summary>
    /// Turns off each collider under obj when deletCol is set, and separately turns on
    /// colliderToSpawn's collider if one is assigned.
    /// </summary>
    void DisableCollision(GameObject obj)
    {
        if (deletCol)
        {
            Collider[] cols = obj.GetComponentsInChildren<Collider>();

            foreach (Collider c in cols)
            {
                if (c)
                {
                    c.enabled = false;
                }
            }
        }

        if (colliderToSpawn)
        {
            colliderToSpawn.GetComponent<Collider>().enabled = true;
        }
    }
}
