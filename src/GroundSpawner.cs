/*
 * When an active or spawned domino enters the trigger, spawns one random ground prefab at
 * spawnPos. The prefab comes from a window of gm.grounds that moves with the level. The spawner
 * then destroys itself, so it fires only once.
 */
using UnityEngine;

public class GroundSpawner : MonoBehaviour {

	public GameObject[] grounds;
	public Transform spawnPos;

	private GameObject ground;
	private GameManager gm;

	void Start()
	{
		gm = Camera.main.GetComponent<GameManager> ();
	}

	void OnTriggerEnter2D(Collider2D other) 
	{
		if (other.gameObject.CompareTag ("active") || other.gameObject.CompareTag ("spawned")) 
		{
			// The integer Random.Range leaves out its upper bound, so level 0 picks indices 0 to 3
			// and level 6 picks 14 to 20. This means grounds needs at least 21 entries.
			switch (gm.level) 
			{
			case 0:
				ground = Instantiate (gm.grounds [Random.Range (0, 4)], spawnPos.position, Quaternion.identity) as GameObject;
				break;
			case 1:
				ground = Instantiate (gm.grounds [Random.Range (1, 5)], spawnPos.position, Quaternion.identity) as GameObject;
				break;
			case 2:
				ground = Instantiate (gm.grounds [Random.Range (2, 7)], spawnPos.position, Quaternion.identity) as GameObject;
				break;
			case 3:
				ground = Instantiate (gm.grounds [Random.Range (4, 9)], spawnPos.position, Quaternion.identity) as GameObject;
				break;
			case 4:
				ground = Instantiate (gm.grounds [Random.Range (7, 13)], spawnPos.position, Quaternion.identity) as GameObject;
				break;
			case 5:
				ground = Instantiate (gm.grounds [Random.Range (10, 16)], spawnPos.position, Quaternion.identity) as GameObject;
				break;
			case 6:
				ground = Instantiate (gm.grounds [Random.Range (14, 21)], spawnPos.position, Quaternion.identity) as GameObject;
				break;
			}

			ground.name = "ground";
			Destroy (gameObject);
		}
	}

}
