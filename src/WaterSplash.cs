/*
 * Spawns the splash prefab at the first Player-tagged object to enter this trigger; splashed stops
 * later entries from spawning more.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class WaterSplash : MonoBehaviour {

    [SerializeField]
    private GameObject splash;

    private bool splashed;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && !splashed)
        {
            GameObject go = Instantiate(splash);
            go.transform.position = other.transform.position;
            splashed = true;
        }
    }
}
