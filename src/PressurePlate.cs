/*
 * Shows or hides focusObject's mesh and box collider. While a permitted player is on the plate
 * they are set to shouldCreate, otherwise to its opposite, so they start hidden when shouldCreate
 * is true.
 */
using UnityEngine;

public class PressurePlate : Trigger {

    [SerializeField]
    private GameObject focusObject;

    [Tooltip("If shouldCreate is false it will destroy focused object")]
    [SerializeField]
    private bool shouldCreate = false;

    // Use this for initialization
    void Start ()
    {
        Show(!shouldCreate);
    }

    protected override void PlayerEntered(bool isLeft)
    {
        base.PlayerEntered(isLeft);
        Show(shouldCreate);
    }

    protected override void PlayerExited(bool isLeft)
    {
        base.PlayerExited(isLeft);
        Show(!shouldCreate);
    }

    void Show(bool show)
    {
        focusObject.GetComponent<MeshRenderer>().enabled = show;
        focusObject.GetComponent<BoxCollider>().enabled = show;
    }
}
