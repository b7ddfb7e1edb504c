/*
 * Moves a domino through tags: spawned or spawnedA becomes new on touching ground, and an active
 * domino touching a new one turns old and hands it the active tag and the camera. The active
 * domino ends the game after four seconds of play, as does a spawned one touching anything but
 * ground.
 */
using UnityEngine;

public class DominoController : MonoBehaviour {
	public GameManager gm;
	float timer;
	AudioSource audio;
	public AudioClip[] hitSounds;
	bool played = false;


	void Update() {
		gm = Camera.main.GetComponent<GameManager>();
		if (gameObject.CompareTag("active") && gm.gameStarted) {
			timer += Time.deltaTime;
		}
		if (timer > 4) {
			gm.GameOver();
		}
	}
	public void PlaceDomino() {
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		gameObject.transform.position = new Vector2(transform.position.x, transform.position.y + 0.5f);
		gameObject.transform.rotation = Quaternion.identity;
	}
	public void PlayAudio() {
		gm.audioSource[0].PlayOneShot(hitSounds[Random.Range(0, hitSounds.Length)]);
	}
	void OnCollisionStay2D(Collision2D other) {
		if (gameObject.CompareTag("spawned") || gameObject.CompareTag("spawnedA")) {

			if (other.collider.gameObject.CompareTag("ground")) {
				gameObject.tag = "new";
			}
		}
		if (gameObject.CompareTag("active") && other.collider.gameObject.CompareTag("new")) {
			gameObject.tag = "old";
			other.collider.gameObject.tag = "active";
			Camera.main.GetComponent<CameraController>().target = other.collider.gameObject.transform;

			// Removes only this component, so the domino stays in the scene but stops timing.
			Destroy(this);
		}
		if (gameObject.CompareTag("spawned") && !other.collider.gameObject.CompareTag("ground")) {
			gm.GameOver();
		}
	}
}
