/*
 * Base class for zones that players activate. It filters trigger enter and exit events to
 * colliders that carry a Player, checks that player's side against whoCanTrigger, and forwards
 * accepted events to PlayerEntered or PlayerExited. Subclasses override those two and call the
 * base, which logs the event.
 */
using UnityEngine;

// Important that all triggers are set to trigger, otherwise both players are called
[RequireComponent(typeof(BoxCollider))]
public class Trigger : MonoBehaviour
{
    protected enum WhoCanTrigger { left, right, both };

    [SerializeField]
    private WhoCanTrigger whoCanTrigger;

    private void OnTriggerEnter(Collider other)
    {
        // Only players can affect triggers
        if (other.GetComponent<Player>())
        {
            // Get whether player is left or right
            bool isLeft = other.GetComponent<Player>().IsLeft;

            // && binds tighter than ||, so this passes for both, for a left player on left, or for
            // a right player on right.
            if (whoCanTrigger == WhoCanTrigger.both || (isLeft && whoCanTrigger == WhoCanTrigger.left || !isLeft && whoCanTrigger == WhoCanTrigger.right))
            {
                PlayerEntered(isLeft);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<Player>())
        {
            bool isLeft = other.GetComponent<Player>().IsLeft;

            // Same filter as on enter, so each accepted exit matches an accepted entry.
            if (whoCanTrigger == WhoCanTrigger.both || (isLeft && whoCanTrigger == WhoCanTrigger.left || !isLeft && whoCanTrigger == WhoCanTrigger.right))
            {
                PlayerExited(isLeft);
            }

        }
    }

    protected virtual void PlayerEntered(bool isLeft)
    {
        if (isLeft)
        {
            Debug.Log("Player left entered: " + gameObject);
        }
        else
        {
            Debug.Log("Player right entered: " + gameObject);
        }
    }

    protected virtual void PlayerExited(bool isLeft)
    {
        if (isLeft)
        {
            Debug.Log("Player left exited: " + gameObject);
        }
        else
        {
            Debug.Log("Player right exited: " + gameObject);
        }
    }
}
