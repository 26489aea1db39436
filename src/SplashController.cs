/*
 * Turns off multi-touch and immediately loads the home scene named by UserStrategy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashController : MonoBehaviour {

	
    void Start () {
        Input.multiTouchEnabled = false;
        SceneManager.LoadScene(UserStrategy.GetHomeSceneName());
	}
}
