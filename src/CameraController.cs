/*
 * Moves the camera only while a round is running, and GameManager reads the camera's x as the
 * score, so this movement also drives scoring.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	public GameManager gm;
	public Transform target;
	public float smooth;

	private Vector3 velocity = Vector3.zero;

	private void LateUpdate()
	{
		if (gm.gameStarted && !gm.gameOver) 
		{
			// Keeps the camera 8 units ahead of the target at height 0 and depth -10. The velocity
			// field is kept across frames so SmoothDamp can ease the motion.
			Vector3 point = new Vector3 (target.position.x + 8.0f, 0, -10.0f);
			transform.position = Vector3.SmoothDamp (transform.position, point, ref velocity, smooth);
		}
	}
	
}
