/*
 * A gem pickup with a random colour. When a spawned domino touches it, it plays its effects and
 * turns on gm's background particles for five seconds in the matching colour. It then adds gems
 * and destroys itself three seconds later.
 */
using UnityEngine;

public class PointController : MonoBehaviour {

	public GameManager gm;
	public AudioClip pointSound;
	public GameObject expl;
	public GameObject count1, count2;
	public Color[] colors;
	public Color[] bgColors;

	int colorIndex;
	public Color color;

	void Start()
	{
		gm = Camera.main.GetComponent<GameManager>();
		// colorIndex picks the gem colour and its matching background colour, so bgColors needs at
		// least as many entries as colors.
		colorIndex = Random.Range (0, colors.Length);
		color = colors [colorIndex];
		GetComponent<SpriteRenderer> ().color = color;
	}

	void OnTriggerEnter2D (Collider2D other) 
	{
		if (other.gameObject.CompareTag("spawned")) 
		{
			GetComponent<SpriteRenderer> ().enabled = false;
			GetComponent<CircleCollider2D> ().enabled = false;
			expl.SetActive (true);
			expl.GetComponent<ParticleSystem> ().startColor = color;
			Camera.main.GetComponent<GameManager> ().audioSource [0].PlayOneShot (pointSound);
			gm.bgParticles.enableEmission = true;
			gm.bgParticles.GetComponent<ParticleSystem> ().startColor = bgColors [colorIndex];
			gm.bgTime = 5f;
			gm.StartCoroutine ("BgTimer");

			// While the multiplier countdown is running, a gem counts twice and shows the second
			// counter effect instead of the first.
			if (gm.mTime > 0) {
				gm.gems += 2;
				count2.SetActive (true);
				count2.GetComponent<ParticleSystem> ().startColor = color;
			} else {
				gm.gems++;
				count1.SetActive (true);
				count1.GetComponent<ParticleSystem> ().startColor = color;
			}

			// Sends the round's running gem count to be checked for achievements.
			gm.CheckGems ();
			Invoke ("DestroyPoint", 3.0f);
		}
		if (other.gameObject.CompareTag ("point")) 
		{
			Destroy (other.gameObject);
		}
	}

	void DestroyPoint()
	{
		Destroy (gameObject);
	}
}
