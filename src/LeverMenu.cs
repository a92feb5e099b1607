using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LeverMenu : MonoBehaviour {
    [SerializeField]
    bool isQuit;

    /// <summary>
    /// Any collision starts a load, so repeated hits queue several loads.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        // start coroutine to load the menu
        StartCoroutine(doAMenuLoad());
    }

    private IEnumerator doAMenuLoad()
    {
        // wait a sec, and then load main menu
        yield return new WaitForSeconds(1);

        if (isQuit)
        {
            Application.Quit();
        }
        else
        {
            // Loads by build index 1, so the menu must sit at that index.
            SceneManager.LoadScene(1);
        }
    }
}
