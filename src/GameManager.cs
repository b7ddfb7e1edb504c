/*
 * Runs a single round. A touch or the S key starts a coroutine that pushes the first domino and
 * turns on the spawners one second apart. Each frame, Update then takes the score from the
 * camera's x and raises the difficulty from it. GameOver stops the spawners, adds the round's
 * totals to PlayerPrefs and shows the end menu. Pickup scripts set mTime and bgTime and start
 * MultiplierTimer and BgTimer on this component, so StopAllCoroutines in GameOver ends those
 * timers too. A new round comes only from reloading the scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	public bool gameStarted;
	public bool gameOver;
	public bool isContinued;
	public Rigidbody2D startDomino;
	public Animation anim;
	public AudioSource[] audioSource;
	public int score, gems, level;
	AdDisplay adDisplay;
	public DominoCreator creator;
	public Spawner spawner;
	public PointSpawner pointSpawner;
	public MultiplierSpawner multiplierSpawner;
	public GameObject[] grounds;
	public ParticleSystem bgParticles;
	public float mTime;
	public bool audioPlayed;
	public float bgTime;

	public GameObject watchAdButton;
	public GameObject tapToStart;
	public GameObject scoreGroup;
	public GameObject gameOverMenu;
	public Text hudScoreText;
	public Text scoreText;
	public Text bestScoreText;

	void Start()
	{
		adDisplay = GameObject.Find ("GameManager").GetComponent<AdDisplay> ();
		audioSource[0] = GameObject.Find ("GameManager").GetComponent<AudioSource> ();
		// This is the starting gravity. ChangeDifficulty replaces it once the score passes 10.
		Physics2D.gravity = new Vector2 (0, -5.0f);
		// A negative sorting order draws the background particles behind sprites left at the
		// default order of 0.
		bgParticles.GetComponent<ParticleSystemRenderer> ().sortingOrder = -2;
		if (adDisplay.banRequested) 
		{
			adDisplay.HideBanner ();
		}
	}

	void Update()
	{
		// StartGame sets gameStarted before its first yield, so a later touch or S press cannot
		// start the round a second time.
		if (Input.touchCount > 0 && !gameStarted) 
		{
			StartCoroutine (StartGame ());
		}
		if (Input.GetKey (KeyCode.Escape) )
		{
			Application.Quit ();
		}
		if (Input.GetKey (KeyCode.S) && !gameStarted) 
		{
			StartCoroutine (StartGame ());
		}

		ChangeDifficulty ();
		UpdateScore ();
	}

	/// <summary>
	/// Runs one countdown step and then restarts itself. WaitForSeconds(0) yields for a frame, and
	/// then mTime drops by that frame's deltaTime. The chain ends once mTime reaches 0 or the round
	/// is not running. Sound 3 starts on the first step that has time left and stops on a step that
	/// begins with none.
	/// </summary>
	public IEnumerator MultiplierTimer()
	{
		if (mTime > 0f && !audioPlayed) 
		{
			audioSource [3].Play ();
			audioPlayed = true;
		} 
		else if (mTime <= 0) 
		{
			audioSource [3].Stop ();
			audioPlayed = false;
		}
		yield return new WaitForSeconds (0f);
		if (mTime > 0 && gameStarted && !gameOver) {
			mTime -= Time.deltaTime;
			StartCoroutine ("MultiplierTimer");
		}
	}

	/// <summary>
	/// Works the same way as MultiplierTimer, keeping the background particles emitting while
	/// bgTime is above zero.
	/// </summary>
	public IEnumerator BgTimer()
	{
		if (bgTime > 0f) 
		{
			bgParticles.enableEmission = true;
		} 
		else if (bgTime <= 0) 
		{
			bgParticles.enableEmission = false;
		}
		yield return new WaitForSeconds (0f);
		if (bgTime > 0 && gameStarted && !gameOver) 
		{
			bgTime -= Time.deltaTime;
			StartCoroutine ("BgTimer");
		}
	}

	public void UpdateScore()
	{
		if (gameStarted && !gameOver) 
		{
			// The score is the camera's x cut to an int, not a running total. For example, x =
			// 42.7 gives a score of 42.
			score = (int)Camera.main.transform.position.x;
			hudScoreText.text = score.ToString ("f0");
			GetComponent<PlayGamesController> ().ScoreAchievement (score);
		}
	}

	public void CheckGems()
	{
		GetComponent<PlayGamesController> ().GemsInOneGameAchievement (gems);
	}

	public void HideWatchAd()
	{
		watchAdButton.SetActive (false);
	}

	/// <summary>
	/// Tests every threshold in order, and each later block overwrites the earlier ones, so the
	/// highest tier passed wins. At score 60 the blocks for 10, 20, 30 and 50 all run, leaving
	/// gravity at -9 and level at 2. level stops at 6 above 340, which limits the levels
	/// GroundSpawner has to handle.
	/// </summary>
	void ChangeDifficulty()
	{
		if (score > 10) 
		{
			Physics2D.gravity = new Vector2 (0, -6.0f);
			pointSpawner.minSpawnTime = 5f;
			pointSpawner.maxSpawnTime = 10f;
			multiplierSpawner.minSpawnTime = 18f;
			multiplierSpawner.maxSpawnTime = 36f;
		}
		if (score > 20) 
		{
			Physics2D.gravity = new Vector2 (0, -7.0f);
			pointSpawner.minSpawnTime = 4f;
			pointSpawner.maxSpawnTime = 9f;
			multiplierSpawner.minSpawnTime = 16f;
			multiplierSpawner.maxSpawnTime = 32f;
		}
		if (score > 30) 
		{
			Physics2D.gravity = new Vector2 (0, -8.0f);
			pointSpawner.minSpawnTime = 4f;
			pointSpawner.maxSpawnTime = 8f;
			multiplierSpawner.minSpawnTime = 14f;
			multiplierSpawner.maxSpawnTime = 28f;
			level = 1;
		}
		if (score > 50) 
		{
			Physics2D.gravity = new Vector2 (0, -9.0f);
			pointSpawner.minSpawnTime = 3f;
			pointSpawner.maxSpawnTime = 7f;
			multiplierSpawner.minSpawnTime = 12f;
			multiplierSpawner.maxSpawnTime = 24f;
			level = 2;
		}
		if (score > 80) 
		{
			Physics2D.gravity = new Vector2 (0, -10.0f);
			pointSpawner.minSpawnTime = 3f;
			pointSpawner.maxSpawnTime = 6f;
			multiplierSpawner.minSpawnTime = 10f;
			multiplierSpawner.maxSpawnTime = 20f;
			level = 3;
		}
		if (score > 130) 
		{
			Physics2D.gravity = new Vector2 (0, -11.0f);
			pointSpawner.minSpawnTime = 2f;
			pointSpawner.maxSpawnTime = 5f;
			multiplierSpawner.minSpawnTime = 8f;
			multiplierSpawner.maxSpawnTime = 16f;
			level = 4;
		}
		if (score > 210) 
		{
			Physics2D.gravity = new Vector2 (0, -12.0f);
			pointSpawner.minSpawnTime = 2f;
			pointSpawner.maxSpawnTime = 4f;
			multiplierSpawner.minSpawnTime = 6f;
			multiplierSpawner.maxSpawnTime = 12f;
			level = 5;
		}
		if (score > 340) 
		{
			Physics2D.gravity = new Vector2 (0, -13.0f);
			pointSpawner.minSpawnTime = 1f;
			pointSpawner.maxSpawnTime = 3f;
			multiplierSpawner.minSpawnTime = 4f;
			multiplierSpawner.maxSpawnTime = 8f;
			level = 6;
		}
		if (score > 550) 
		{
			Physics2D.gravity = new Vector2 (0, -14.0f);
			pointSpawner.minSpawnTime = 1f;
			pointSpawner.maxSpawnTime = 2f;
			multiplierSpawner.minSpawnTime = 2f;
			multiplierSpawner.maxSpawnTime = 4f;
		}
		if (score > 890) 
		{
			Physics2D.gravity = new Vector2 (0, -15.0f);
			pointSpawner.minSpawnTime = 1f;
			pointSpawner.maxSpawnTime = 2f;
			multiplierSpawner.minSpawnTime = 2f;
			multiplierSpawner.maxSpawnTime = 4f;
		}
	}

	/// <summary>
	/// The one-second waits stagger the spawners: dominoes start after one second, points after two
	/// and multipliers after three. Each Spawn call begins that spawner's own Invoke chain.
	/// </summary>
	IEnumerator StartGame()
	{
		gameStarted = true;
		anim.Play ("startGame");
		startDomino.AddForce (Vector3.right * 5.0f, ForceMode2D.Impulse);

		creator.canSpawn = true;

		yield return new WaitForSeconds (1f);

		spawner.canSpawn = true;
		spawner.SpawnDomino ();

		yield return new WaitForSeconds (1f);

		pointSpawner.canSpawn = true;
		pointSpawner.SpawnPoint ();

		yield return new WaitForSeconds (1f);

		multiplierSpawner.canSpawn = true;
		multiplierSpawner.SpawnMultiplier ();

	}

	/// <summary>
	/// Reloading the scene rebuilds every object, and that is how the whole round's state is reset.
	/// </summary>
	public void RestartGame()
	{
		PlayerPrefs.SetFloat ("score", 0);
		Application.LoadLevel ("Level");
	}

	public void GameOver()
	{
		// The guard makes the body run once per round, even though several triggers can call
		// GameOver.
		if (!gameOver) 
		{
			creator.canSpawn = false;
			spawner.canSpawn = false;
			pointSpawner.canSpawn = false;
			multiplierSpawner.canSpawn = false;
			GetComponent<PlayGamesController> ().PostScore (score);
			adDisplay.ShowInterstitialAd ();
			adDisplay.ShowWatchAdButton ();
			anim.Stop ();
			tapToStart.SetActive (false);
			scoreGroup.gameObject.SetActive (false);
			gameOverMenu.gameObject.SetActive (true);
			if (score > PlayerPrefs.GetInt ("bestScore")) 
			{
				PlayerPrefs.SetInt ("bestScore", score);
			}
			// Adds the gems earned this round to the stored total.
			PlayerPrefs.SetInt ("gems", PlayerPrefs.GetInt ("gems") + gems);
			PlayerPrefs.SetInt ("gamesPlayed", PlayerPrefs.GetInt ("gamesPlayed") + 1);
			GetComponent<PlayGamesController> ().PlayGamesAchievement (PlayerPrefs.GetInt("gamesPlayed"));
			scoreText.text = score.ToString ("f0");
			bestScoreText.text = "BEST: " + PlayerPrefs.GetInt ("bestScore").ToString ("f0");
			GetComponent<InterfaceController> ().UpdateGems ();
			// Ends the MultiplierTimer and BgTimer chains before their times are zeroed below.
			StopAllCoroutines ();
			mTime = 0f;
			bgTime = 0f;
			audioPlayed = false;
			bgParticles.enableEmission = false;
			anim.Play ("gameOver");
			PlayerPrefs.Save ();
			// From here UpdateScore and the camera stop, which freezes the shown score.
			gameOver = true;
		}
	}

	public void ExitGame()
	{
		Application.Quit ();
	}

	/// <summary>
	/// Deletes every stored key, including the best score, the gem total and the sound setting.
	/// </summary>
	public void ClearKeys()
	{
		PlayerPrefs.DeleteAll ();
	}

}
