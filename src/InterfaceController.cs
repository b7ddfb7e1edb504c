/*
 * Runs the menu interface: it shows and hides pages, plays click sounds and shows the stored gem
 * total. It also keeps three things in step: the sound toggle buttons, the mute state of every
 * listed AudioSource and the soundOff preference.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InterfaceController : MonoBehaviour {
	
	public GameObject soundOnButton;
	public GameObject soundOffButton;
	public Text gems;
	public AudioClip clickSound;
	public AudioSource[] audioSource;

	void Start () 
	{
		// Slot 0 is replaced with the AudioSource on the GameManager object, which PlayClickSound
		// uses.
		audioSource [0] = GameObject.Find ("GameManager").GetComponent<AudioSource> ();
		// A missing soundOff key reads as 0, so sound is on by default.
		if (PlayerPrefs.GetInt ("soundOff") == 0) 
		{
			soundOnButton.SetActive (true);
			soundOffButton.SetActive (false);
			foreach (AudioSource audioS in audioSource) 
			{
				audioS.mute = false;
			}
		} 
		else 
		{
			soundOnButton.SetActive (false);
			soundOffButton.SetActive (true);
			foreach (AudioSource audioS in audioSource) 
			{
				audioS.mute = true;
			}
		}
	}

	public void UpdateGems()
	{
		gems.text = PlayerPrefs.GetInt ("gems").ToString ("f0");
	}

	public void ShowPage(GameObject page)
	{
		page.SetActive (true);
	}

	public void HidePage(GameObject page)
	{
		page.SetActive (false);
	}

	public void PlayClickSound()
	{
		audioSource[0].PlayOneShot (clickSound);
	}

	/// <summary>
	/// Saves the choice so that Start brings it back the next time the scene loads.
	/// </summary>
	public void SoundOnOff(bool turnOn)
	{
		if (turnOn) 
		{
			soundOnButton.SetActive (true);
			soundOffButton.SetActive (false);
			foreach (AudioSource audioS in audioSource) 
			{
				audioS.mute = false;
			}
			PlayerPrefs.SetInt ("soundOff", 0);
		} 
		else 
		{
			soundOnButton.SetActive (false);
			soundOffButton.SetActive (true);
			foreach (AudioSource audioS in audioSource) 
			{
				audioS.mute = true;
			}
			PlayerPrefs.SetInt ("soundOff", 1);
		}
	}

	public void VisitSite()
	{
		Application.OpenURL ("https://www.facebook.com/SampleGamesStudio");
	}

	public void PlayGames()
	{
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=SampleGames");
	}
}
