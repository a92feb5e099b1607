/*
 * The backquote key loads scene index 0; Backspace reloads the current scene by its build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResetGame : MonoBehaviour {

	void Update ()
    {
	    if(Input.GetKeyDown("`"))
        {
            SceneManager.LoadScene(0, LoadSceneMode.Single);
        }

        if(Input.GetKeyDown(KeyCode.Backspace))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex); // reload current scene
        }
	}
}
