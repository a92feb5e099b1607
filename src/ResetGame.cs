using UnityEngine;
using UnityEngine.SceneManagement;

public class ResetGame : MonoBehaviour {

	void Update ()
    {
	    // Held rather than pressed, so the scene at index 0 is loaded again every frame the key
	    // stays down.
	    if(Input.GetKey("`"))
        {
            SceneManager.LoadScene(0, LoadSceneMode.Single);
        }

        if(Input.GetKeyDown(KeyCode.Backspace))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex); // reload current scene
        }
	}
}
