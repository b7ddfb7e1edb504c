/*
 * Destroys objects as they leave its trigger. In domino mode, an object tagged active leaving ends
 * the game, and objects tagged ground or zone are kept.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour {

	public enum destroyerTypes
	{
		domino, ground
	}

	public destroyerTypes destroyerType;

	void OnTriggerExit2D(Collider2D other) 
	{
		switch (destroyerType) 
		{
		case destroyerTypes.domino:
			if (other.gameObject.tag == "active")
			{
				Camera.main.GetComponent<GameManager>().GameOver();
			}
			else if (other.gameObject.tag != "ground" && other.gameObject.tag != "zone") 
			{
				Destroy (other.gameObject);
			} 
			break;
		// Ground mode destroys whatever leaves, whatever its tag.
		case destroyerTypes.ground:
			Destroy (other.gameObject);
			break;
		}
	}

}
