/*
 * Instantiates the prefabs once per process and keeps them across scene loads; the static flag
 * makes every later instance skip this.
 */
using UnityEngine;

public class DontDestroyLoader : MonoBehaviour {
    static bool isLoaded;
    public GameObject[]         prefabs;
    
    void Awake() {
        if (isLoaded) {
            return;
        }
        isLoaded = true;

        if (prefabs == null) {
            return;
        }

        foreach (GameObject go in prefabs) {
            var g = Instantiate(go);
            DontDestroyOnLoad(g);
        }
    }
}
