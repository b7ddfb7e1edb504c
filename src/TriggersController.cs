/*
 * Handles a domino's child triggers. A down trigger that touches ground places the parent domino
 * and retags the root as new. Down triggers also play landing audio and remove themselves when
 * they touch dominoes. An over trigger on the active domino that touches ground ends the game.
 */
using UnityEngine;

public class TriggersController : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other) 
	{
		if (gameObject.CompareTag ("downTrigger") || gameObject.CompareTag ("downTriggerA")) 
		{
			if (other.gameObject.CompareTag("ground")) 
			{
				transform.parent.GetComponent<DominoController> ().PlaceDomino ();
				gameObject.transform.root.tag = "new";
				// Destroy only takes effect at the end of the frame, so the checks below still run
				// for this contact. A downTrigger that hits ground therefore still plays its
				// audio.
				Destroy (gameObject);
			}
		}
		if (gameObject.CompareTag ("downTrigger")) 
		{
			if (other.gameObject.CompareTag("ground") || other.gameObject.CompareTag("new") 
				|| other.gameObject.CompareTag("old") || other.gameObject.CompareTag("active"))
			{
				transform.parent.GetComponent<DominoController> ().PlayAudio ();
			}
		}
		if (gameObject.CompareTag ("downTrigger")) 
		{
			if (other.gameObject.CompareTag ("new") || other.gameObject.CompareTag ("old") || other.gameObject.CompareTag ("active")) 
			{
				Destroy (gameObject);
			}
		}

		if (gameObject.CompareTag ("overTrigger") 
			&& transform.parent.gameObject.CompareTag("active") 
			&& other.gameObject.CompareTag("ground"))
		{
			Camera.main.GetComponent<GameManager> ().GameOver ();
		}
	}
}
