using UnityEngine;
//mostly for being on the main menu
public class DonDestroyMeOnLoad : MonoBehaviour {

    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
    }       

    /// <summary>
    /// Runs after every Awake, so a copy already carried over from an earlier scene is the one Find
    /// returns and this newer one is destroyed.
    /// </summary>
    void Start()
    {
        GameObject temp = GameObject.Find(this.gameObject.name);
        if (temp != gameObject)
            Destroy(gameObject);
    }
}
