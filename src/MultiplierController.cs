/*
 * When a spawned domino touches it, hides the pickup, shows its effect, plays a sound and gives gm
 * five seconds of multiplier time. It destroys itself three seconds later so the effect can
 * finish.
 */
using UnityEngine;

public class MultiplierController : MonoBehaviour {

	public GameManager gm;
	public AudioClip pointSound;
	public GameObject expl;

	void Start()
	{
		gm = Camera.main.GetComponent<GameManager>();
	}

	void OnTriggerEnter2D (Collider2D other) 
	{
		if (other.gameObject.CompareTag("spawned"))
		{
			GetComponent<SpriteRenderer> ().enabled = false;
			GetComponent<CircleCollider2D> ().enabled = false;
			expl.SetActive (true);
			Camera.main.GetComponent<GameManager> ().audioSource [0].PlayOneShot (pointSound);
			gm.mTime = 5f;
			// The timer runs on gm, so StopAllCoroutines in GameOver ends it.
			gm.StartCoroutine ("MultiplierTimer");
			Invoke ("DestroyMultiplier", 3.0f);
		}
		if (other.gameObject.CompareTag ("point"))
		{
			Destroy (other.gameObject);
		}
	}

	void DestroyMultiplier()
	{
		Destroy (gameObject);
	}
}
