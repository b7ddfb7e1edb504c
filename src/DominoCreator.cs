/*
 * Spawns a domino of the saved skin at each new touch while canSpawn is set. It places the domino
 * at the touch's x and a y of 6, then pushes it down with an impulse of power.
 */
using UnityEngine;

public class DominoCreator : MonoBehaviour {
	public bool canSpawn;
	public float power;
	public GameObject dominoPrefab;
	public GameObject[] dominoPrefabs;
	public GameObject[] fingerPositions;

	void Start() {
		dominoPrefab = dominoPrefabs[PlayerPrefs.GetInt("activeSkin")];
	}
	void Update() {
		if (Input.touchCount > 0 && canSpawn == true) {
			for (int i = 0; i < Input.touchCount; i++) {
				Touch touch = Input.GetTouch(i);

				// The z of 10 is the distance from the camera used for the conversion.
				Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 10));

				if (touch.phase == TouchPhase.Began) {
					GameObject dominoInst = Instantiate(dominoPrefab, new Vector3(pos.x, 6, 10), Quaternion.identity) as GameObject;
					dominoInst.name = "domino";

					dominoInst.GetComponent<Rigidbody2D>().AddForce(-Vector3.up * power, ForceMode2D.Impulse);
				}
			}
		}
	}
}
