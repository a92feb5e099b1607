using UnityEngine;
using UnityEngine.SceneManagement;

public class ResetLevelBelowY : MonoBehaviour {

    [SerializeField]
    float y;

	// Update is called once per frame
	void Update ()
    {
	    // Reloads the current scene every frame while at or below the threshold y.
	    if(transform.position.y <= y)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex); // reload current scene
        }
	}
}
