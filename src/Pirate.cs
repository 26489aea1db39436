/*
 * Shows hitSprite on the required SpriteRenderer when game over reports a win; the listener is
 * added in Start and removed on destroy.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class Pirate : MonoBehaviour {
    [SerializeField]
    private Sprite hitSprite;
    void Start() {
        Reg.OnGameOver.AddListener(OnGameOver);
    }

    private void OnDestroy() {
        Reg.OnGameOver.RemoveListener(OnGameOver);
    }

    private void OnGameOver(bool isWin) {
        if(isWin)
            GetComponent<SpriteRenderer>().sprite = hitSprite;
    }
}
