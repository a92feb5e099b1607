using System.Collections.Generic;
using UnityEngine;
//mostly for being on the main menu
public class DonDestroyMeOnLoad : MonoBehaviour {

    static Dictionary<string, GameObject> kept = new Dictionary<string, GameObject>();

    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
    }       

    /// <summary>
    /// The first copy of a name is kept, so when one is already carried over from an earlier scene
    /// this newer one is destroyed.
    /// </summary>
    void Start()
    {
        GameObject temp;
        if (kept.TryGetValue(this.gameObject.name, out temp) && temp)
            Destroy(gameObject);
        else
            kept[this.gameObject.name] = gameObject;
    }
}
