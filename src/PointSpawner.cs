/*
 * Spawns points in the same self-scheduling loop as the multiplier spawner. GameManager narrows
 * the delay range as the score rises, and the new range applies from the next scheduling.
 */
using UnityEngine;

public class PointSpawner : MonoBehaviour {

	public GameObject pointPrefab;
	public bool canSpawn;

	public float minSpawnTime;
	public float maxSpawnTime;

	public void SpawnPoint()
	{
		if (canSpawn) 
		{
			GameObject point = Instantiate (pointPrefab, transform.position, Quaternion.identity) as GameObject;
			point.name = "point";
			Invoke ("SpawnPoint", Random.Range(minSpawnTime, maxSpawnTime));
		}
	}

}
