/*
 * On ground contact, straightens the parent domino and tags its root new. It plays a hit sound on
 * ground or domino contact, then removes itself.
 */
using UnityEngine;

public class DownTrigger : MonoBehaviour {
	void OnTriggerEnter2D(Collider2D other){
		if (other.gameObject.CompareTag("ground")) {
			transform.parent.GetComponent<DominoController> ().PlaceDomino ();
			gameObject.transform.root.tag = "new";
			Destroy (gameObject);
		}

		// Destroy is deferred to the end of the frame, so this still runs after the landing
		// branch.
		if (other.gameObject.CompareTag("ground") || other.gameObject.CompareTag("new") || other.gameObject.CompareTag("old") || other.gameObject.CompareTag("active")) {
			transform.parent.GetComponent<DominoController>().PlayAudio();
		}
		if (other.gameObject.CompareTag ("new") || other.gameObject.CompareTag ("old") || other.gameObject.CompareTag ("active")) {
			Destroy (gameObject);
		}
	}
}
