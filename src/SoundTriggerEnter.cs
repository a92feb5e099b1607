/*
 * Plays the enter or exit clip once at VolumeScale when a collider carrying a Player component
 * enters or leaves this trigger; a missing clip skips that sound.
 */
using UnityEngine;

public class SoundTriggerEnter : MonoBehaviour {

    [SerializeField]
    private AudioClip EnterSound;
    [SerializeField]
    private AudioClip ExitSound;

    AudioSource SoundSource;

    [SerializeField]
    private float VolumeScale = 1.0f;

	// Use this for initialization
	void Start ()
    {
        // Needs an AudioSource on the same object.
        SoundSource = GetComponent<AudioSource>();
	}

    void OnTriggerEnter(Collider other)
    {
        // Only players can affect triggers
        if (other.GetComponent<Player>() && EnterSound)
        {
            SoundSource.PlayOneShot(EnterSound, VolumeScale);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<Player>() && ExitSound)
        {
            SoundSource.PlayOneShot(ExitSound, VolumeScale);
        }
    }

}
