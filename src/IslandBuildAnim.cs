/*
 * Destroys its own game object when OnBuildFinish is called.
 */
using UnityEngine;

public class IslandBuildAnim : MonoBehaviour {
    public void OnBuildFinish() {
        Destroy(gameObject);
    }
}
