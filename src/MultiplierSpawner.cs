/*
 * Spawns a multiplier at its own position, then schedules itself again after a random delay.
 * Clearing canSpawn ends the chain at the next call.
 */
using UnityEngine;

public class MultiplierSpawner : MonoBehaviour {

	public GameObject pointPrefab;
	public bool canSpawn;

	public float minSpawnTime;
	public float maxSpawnTime;

	public void SpawnMultiplier()
	{
		if (canSpawn) 
		{
			GameObject multiplier = Instantiate (pointPrefab, transform.position, Quaternion.identity) as GameObject;
			multiplier.name = "multiplier";
			Invoke ("SpawnMultiplier", Random.Range (minSpawnTime, maxSpawnTime));
		}
	}

}
