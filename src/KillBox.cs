/*
 * When a permitted player enters, destroys every Bungee-tagged object, hides the LineRenderer on
 * each Player-tagged object, and loads LevelToLoad after ReloadWaitTime seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class KillBox : Trigger {
    public bool containMyPlayer;

    [SerializeField]
    private string LevelToLoad;

    [SerializeField]
    private float ReloadWaitTime = 2.0f;

    protected override void PlayerEntered(bool isLeft)
    {
        base.PlayerEntered(isLeft);
        containMyPlayer = true;

        // The coroutine runs on this component, so the load only happens if this object is still
        // active when the wait ends.
        StartCoroutine(ReloadLevel());

        GameObject[] GO = GameObject.FindGameObjectsWithTag("Bungee");

        // Destory Link
        foreach (GameObject g in GO)
        {
            Destroy(g);
        }

        // Destroy Renderers for all players
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject p in players)
        {
            if(p.GetComponent<LineRenderer>())
                p.GetComponent<LineRenderer>().enabled = false;
        }
    }


    IEnumerator ReloadLevel()
    {
        yield return new WaitForSeconds(ReloadWaitTime);

        SceneManager.LoadScene(LevelToLoad);
    }
}
