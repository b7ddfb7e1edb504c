/*
 * Destroys the whole hierarchy of any object whose downTriggerA-tagged collider enters this
 * trigger.
 */
using UnityEngine;

public class SpawnTrigger : MonoBehaviour {
    void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.CompareTag("downTriggerA")) {
            Destroy(other.gameObject.transform.root.gameObject);
        }
    }
}
