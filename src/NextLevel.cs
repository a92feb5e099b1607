/*
 * Level exit that needs both players: each instance records whether its player is inside. The one
 * entered second, finding its partner held, disables BungeeMaker and LineRenderer on the players,
 * destroys the links and loads LevelToLoad. Before loading it saves the time since level load as
 * the best time for the current scene name when that time is lower or none is stored.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class NextLevel : Trigger {
    public bool containMyPlayer;
    public NextLevel parntersNextLevel;

    [SerializeField]
    private string LevelToLoad;

    protected override void PlayerEntered(bool isLeft)
    {
        base.PlayerEntered(isLeft);
        containMyPlayer = true;

        // Only the plate whose entry finds the partner already held starts the load.
        if(parntersNextLevel.containMyPlayer)
        {
            GameObject[] GO = GameObject.FindGameObjectsWithTag("Player");

            // Turn off bungee controller so no exceptions are thrown
            foreach (GameObject g in GO)
            {
                if (g.GetComponent<BungeeMaker>())
                {
                    g.GetComponent<BungeeMaker>().enabled = false;
                }

                if(g.GetComponent<LineRenderer>())
                {
                    g.GetComponent<LineRenderer>().enabled = false;
                }
            }

            // Destroy line renderers
            GameObject[] links = GameObject.FindGameObjectsWithTag("Bungee");
            // Destory Link
            foreach (GameObject g in links)
            {
                Destroy(g);
            }

            StartCoroutine(LoadScene());
        }
    }

    protected override void PlayerExited(bool isLeft)
    {
        base.PlayerExited(isLeft);
        containMyPlayer = false;
    }

    IEnumerator LoadScene()
    {
        // Set highscore for this level
        float prevScore = PlayerPrefs.GetFloat(SceneManager.GetActiveScene().name);
        float score = Time.timeSinceLevelLoad;

        // Lower is better; GetFloat gives 0 when no key exists, so HasKey is checked first or no
        // first time could ever be saved.
        if (!PlayerPrefs.HasKey(SceneManager.GetActiveScene().name) || score < prevScore)
        {
            PlayerPrefs.SetFloat(SceneManager.GetActiveScene().name, score);
            Debug.Log("New Highscore: " + score);
        }

        yield return new WaitForSeconds(1); 

        SceneManager.LoadScene(LevelToLoad);
    }

}
