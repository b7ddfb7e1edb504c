/*
 * Drops dominoes in a self-scheduling loop while canSpawn is set. Each one is named domino and
 * pushed downward with an impulse of size power.
 */
using UnityEngine;

public class Spawner : MonoBehaviour {

	public Transform spawnPosLeft, spawnPosRight;
	public GameObject prefab;
	public bool canSpawn;
	public float power;

	public float minSpawnTime;
	public float maxSpawnTime;

	public void SpawnDomino()
	{
		if (canSpawn) 
		{
			// x is random between the two spawn points, and y and z come from the left one.
			Vector3 spawnPos = new Vector3 (Random.Range (spawnPosLeft.position.x, spawnPosRight.position.x), spawnPosLeft.position.y, spawnPosLeft.position.z);
			GameObject domino = Instantiate (prefab, spawnPos, Quaternion.identity) as GameObject;
			domino.name = "domino";
			domino.GetComponent<Rigidbody2D> ().AddForce (-Vector3.up * power, ForceMode2D.Impulse);
			Invoke ("SpawnDomino", Random.Range(minSpawnTime, maxSpawnTime));
		}
	}

}
