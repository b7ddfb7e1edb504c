/*
 * Clears the stored score and the wasLogging value, then loads the Level scene after two seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour {

	void Start () 
	{
		StartCoroutine ("LoadMenu");
		PlayerPrefs.SetFloat ("score", 0);
		PlayerPrefs.SetInt ("wasLogging", 0);
	}

	IEnumerator LoadMenu()
	{
		yield return new WaitForSeconds (2.0f);
		Application.LoadLevel ("Level");
	}

}
