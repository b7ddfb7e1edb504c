/*
 * Animates a ground piece in one of two ways: it bobs up and down relative to its parent, or it
 * spins about the z axis.
 */
using UnityEngine;

public class GroundMove : MonoBehaviour {

	public enum moverTypes
	{
		move, rotate
	}

	public moverTypes moverType;

	public float offset, height;
	public float rotationSpeed;

	public void Update()
	{
		switch (moverType) 
		{
		case moverTypes.move:
			// PingPong moves between 0 and height at half speed. MoveTowards limits each step to
			// one unit per second.
			float pos = Mathf.PingPong (Time.time * 0.5f, height);
			transform.position = Vector2.MoveTowards (transform.position, new Vector2 (transform.position.x, transform.parent.position.y + offset + pos), Time.deltaTime);
			break;
		case moverTypes.rotate:
			transform.Rotate(Vector3.forward * rotationSpeed * Time.deltaTime);
			break;
		}
	}
}
