/*
 * Connects the game to Google Play Games for sign-in, the leaderboard and achievement reporting,
 * and starts ad loading when the scene starts. Start activates the platform, gets the AdDisplay
 * from the "GameManager" object, requests banner and interstitial ads unless the "noAds"
 * preference is set, and then tries one automatic sign-in through LogInOut. The leaderboard and
 * achievement buttons sign the player in on demand and, if that fails, show a message for a short
 * time through the LoginFailed coroutine. Score and achievement reports are skipped when the
 * player is not signed in.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;
using UnityEngine.UI;


public class PlayGamesController : MonoBehaviour {

    public string leaderboard;
    public AdDisplay adDisplay;
    public GameObject loginFailed;


    public string[] playGamesAchievements;
    public string[] scoreAchievements;
    public string[] gemsInOneGameAchievements;

    void Start()
    {
        // Activate must run before any Social call, so that Social.Active is the Play Games
        // platform the casts in ShowLeaderboard expect.
        PlayGamesPlatform.Activate();
        adDisplay = GameObject.Find("GameManager").GetComponent<AdDisplay>();
        // GetInt returns 0 for a key that was never written, so ads are requested until a purchase
        // stores "noAds" as 1.
        if (PlayerPrefs.GetInt("noAds") == 0)
        {
            adDisplay.RequestBanner();
            adDisplay.RequestInterstitialAd();
        }
        else
        {
            adDisplay.banRequested = false;
            adDisplay.intRequested = false;
        }

        LogInOut();
    }
	// Update is called once per frame
	void Update () {

	}

    public void ShowAdCall()
    {
        adDisplay.ShowAdInstant(string.Empty);
    }
    public void ShowLeaderboard()
    {
        

        if (Social.localUser.authenticated)
        {
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboard);
        }
        else
        {
            // The leaderboard is shown only from the callback once authentication succeeds; a
            // failed sign-in shows the login-failed message instead.
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboard);
                }else
                {
                    // The coroutine is started by name, so this string must match the LoginFailed
                    // method name.
                    StartCoroutine("LoginFailed");
                }
            });
        }
    }

    public void ShowAchievements()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                   Social.ShowAchievementsUI();
                }
                else
                {
                    StartCoroutine("LoginFailed");
                }
            });
        }

    }


    IEnumerator LoginFailed()
    {
        // Shows the login-failed message for 2 seconds.
        loginFailed.SetActive(true);
        yield return new WaitForSeconds(2f);
        loginFailed.SetActive(false);
    }

    public void PostScore(float score)
    {
        if (Social.localUser.authenticated)
        {
            // The float score is rounded to a whole number for the leaderboard, so 123.6 is posted
            // as 124.
            Social.ReportScore((long)Mathf.Round(score), leaderboard, (bool success) =>
            {
               if (success)
                {
                }
            });

        }
    }


    public void ReportProgress(string achID)
    {
        if (Social.localUser.authenticated)
        {
            // A progress of 100 unlocks the achievement fully in one report.
            Social.ReportProgress(achID, 100.0f, (bool success) =>
            {
                if (success)
                {
                }
            });

        }
    }

    public void LogInOut()
    {
        // The attempt runs only while "wasLogging" is 0, and success and failure both set it to 1,
        // so later launches skip automatic sign-in and the player signs in through the leaderboard
        // or achievement buttons.
        if (PlayerPrefs.GetInt("wasLogging") == 0)
        {

            if (!Social.localUser.authenticated)
            {
                Social.localUser.Authenticate((bool success) =>
                {
                    if (success)
                    {
                        PlayerPrefs.SetInt("wasLogging", 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("wasLogging", 1);
                    }
                });

            }
        }
    }


    /// <summary>
    /// Only the highest tier reached is reported per call, so 150 games reports index 2 alone.
    /// Fewer than 5 games reports nothing, and the array needs at least five entries.
    /// </summary>
    public void PlayGamesAchievement(int gamesPlayed)
    {

        if (gamesPlayed >= 500)
        {
            ReportProgress(playGamesAchievements[4]);
        }
        else if (gamesPlayed >= 200)
        {
            ReportProgress(playGamesAchievements[3]);
        }
        else if (gamesPlayed >= 100)
        {
            ReportProgress(playGamesAchievements[2]);
        }
        else if (gamesPlayed >= 50)
        {
            ReportProgress(playGamesAchievements[1]);
        }
        else if (gamesPlayed >= 5)
        {
            ReportProgress(playGamesAchievements[0]);
        }

    }

    /// <summary>
    /// Uses the same tiering as PlayGamesAchievement: a score of 460 reports index 3 only, and a
    /// score under 50 reports nothing.
    /// </summary>
    public void ScoreAchievement(int score)
    {
        if (score >= 600)
        {
            ReportProgress(scoreAchievements[4]);
        }
        else if (score >= 450)
        {
            ReportProgress(scoreAchievements[3]);
        }
        else if (score >= 300)
        {
            ReportProgress(scoreAchievements[2]);
        }
        else if (score >= 150)
        {
            ReportProgress(scoreAchievements[1]);
        }
        else if (score >= 50)
        {
            ReportProgress(scoreAchievements[0]);
        }
    }
    /// <summary>
    /// A game with 25 gems reports index 2, and a game with fewer than 5 gems reports nothing.
    /// </summary>
    public void GemsInOneGameAchievement(int gems)
    {
        if (gems >= 60)
        {
            ReportProgress(gemsInOneGameAchievements[4]);
        }
        else if (gems >= 40)
        {
            ReportProgress(gemsInOneGameAchievements[3]);
        }
        else if (gems >= 20)
        {
            ReportProgress(gemsInOneGameAchievements[2]);
        }
        else if (gems >= 10)
        {
            ReportProgress(gemsInOneGameAchievements[1]);
        }
        else if (gems >= 5)
        {
            ReportProgress(gemsInOneGameAchievements[0]);
        }
    }

}
