/*
 * Ends the game when a trigger on the active domino touches ground.
 */
using UnityEngine;

public class OverTrigger : MonoBehaviour {
    void OnTriggerEnter2D(Collider2D other) {
        if (transform.parent.gameObject.CompareTag("active") && other.gameObject.CompareTag("ground")) {
            Camera.main.GetComponent<GameManager>().GameOver();
        }
    }
}
