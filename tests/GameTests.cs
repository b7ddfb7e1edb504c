/*
 * Drives the game end to end through Host, with key presses, clicks and taps, and reads the game's
 * objects and the stub platforms to check the result. Each test first gets a fresh launch: the
 * static stub state is cleared and the host is started again. Tests then wait out the splash with
 * Level before touching GameManager. Taps are given in world x and turned into offsets from the
 * camera. Chain builds a domino chain that the run can follow. A few tests relaunch partway
 * through to try more than one run in one fact.
 */
using System;
using System.Globalization;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.Native;
using Soomla;
using Soomla.Store;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game through the host's Level scene, with input as the host gives it.</summary>
public class GameTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test's chain starts at -7, where a first
	/// tap lands as a valid domino; Chain moves it forward.
	/// </summary>
	float next = -7; // where the chain's next domino goes

	/// <summary>
	/// xUnit calls the constructor before each fact, so no test sees the stub state or the scene
	/// left by another.
	/// </summary>
	public GameTests() => Launch();

	/// <summary>
	/// Setting Active to null lets the game's PlayGamesPlatform.Activate create a fresh platform.
	/// Activate keeps an existing PlayGamesPlatform, so a test can put in a refusing one after this
	/// and before Level. Launch is also called inside a fact to start a second scenario from
	/// scratch.
	/// </summary>
	static void Launch()
	{
		Social.Active = null;
		StoreEvents.OnSoomlaStoreInitialized = null;
		StoreEvents.OnMarketPurchase = null;
		StoreEvents.OnGoodBalanceChanged = null;
		StoreInventory.balances.Clear();
		Host.Launch();
	}

	/// <summary>
	/// The splash lasts about two seconds: at 1.9 s there is still no main camera, and at 2.1 s
	/// GameManager can be read.
	/// </summary>
	static void Level() => Host.Wait(2.1f);
	/// <summary>
	/// This is looked up again on each use because a restart reloads the scene and replaces the
	/// camera.
	/// </summary>
	static GameManager Gm => Camera.main.GetComponent<GameManager>();
	/// <summary>
	/// The cast throws if the game has not put a PlayGamesPlatform into Social.Active.
	/// </summary>
	static PlayGamesPlatform Games => (PlayGamesPlatform)Social.Active;
	static AdMobPlugin AdMob => GameObject.Find("GameManager").GetComponent<AdMobPlugin>();
	static Rigidbody2D[] Dominoes(string tag) => Object.FindObjectsOfType<Rigidbody2D>().Where(b => b.CompareTag(tag)).ToArray();
	/// <summary>
	/// The host takes tap positions relative to the camera: with the camera at x 3, Tap(12) sends
	/// "tap 9". Invariant culture keeps the decimal point a dot.
	/// </summary>
	static void Tap(float worldX) => Host.Do("tap " + (worldX - Camera.main.transform.position.x).ToString(CultureInfo.InvariantCulture));

	/// <summary>Drops a domino through a gem or multiplier; automatic dominoes fall far ahead
	/// (set when the Level starts), so none lies under it.</summary>
	static void TapThrough(string pickup) => Tap(GameObject.Find(pickup).transform.position.x);
	/// <summary>
	/// Both automatic spawn points move to local (30, 6), well past where the test taps.
	/// </summary>
	static void AutomaticDominoesFarAhead() => Gm.spawner.spawnPosLeft.localPosition = Gm.spawner.spawnPosRight.localPosition = new Vector3(30, 6);

	/// <summary>
	/// Only the start domino is pushed and nothing is tapped, so the run must end within 2.3 s for
	/// later steps to find the game-over state.
	/// </summary>
	static void GameOverAfterStart()
	{
		Host.Do("key S");
		Host.Wait(2.3f);
		Assert.True(Gm.gameOver);
	}

	/// <summary>Keeps the chain going: a domino a unit past the last every 0.8 s, past any already there.</summary>
	void Chain(float seconds)
	{
		// The loop runs once for each started 0.8 s: Chain(5) taps at t 0, 0.8 … 4.8, which is
		// seven taps and 5.6 s of waiting.
		for (float t = 0; t < seconds; t += 0.8f)
		{
			while (Object.FindObjectsOfType<Rigidbody2D>().Any(b => Math.Abs(b.transform.position.x - next) < 0.5f)) next += 0.5f;
			Tap(next);
			next += 1;
			Host.Wait(0.8f);
		}
	}

	[Fact]
	public void Launch_ShowsSplashTwoSeconds_ResetsScoreAndSignInFlag()
	{
		// These prefs are set before the first frame, so the reset that is checked must come from
		// the game's launch.
		PlayerPrefs.SetFloat("score", 9);
		PlayerPrefs.SetInt("wasLogging", 1);
		Host.Frame();
		Assert.Equal(0f, PlayerPrefs.GetFloat("score"));
		Assert.Equal(0, PlayerPrefs.GetInt("wasLogging"));
		Host.Wait(1.9f);
		Assert.Null(Camera.main);
		Host.Wait(0.2f);
		Assert.False(Gm.gameStarted);
	}

	[Fact]
	public void StartKey_PushesStartDomino_SpawnersComeOnOneSecondApart()
	{
		Level();
		Host.Do("key S");
		// The start push gives the start domino x velocity 5. The creator can spawn at once, and
		// the other spawners switch on one by one at about one-second steps.
		Assert.Equal("startGame", Gm.anim.playing);
		Assert.Equal(5f, Gm.startDomino.velocity.x);
		Assert.True(Gm.creator.canSpawn);
		Chain(0.8f);
		// At 0.8 s the spawner is still off and at 1.6 s it is on; the point spawner follows at
		// 2.4 s, and the multiplier spawner turns on before 3.2 s, when both pickups exist.
		Assert.False(Gm.spawner.canSpawn);
		Chain(0.8f);
		Assert.True(Gm.spawner.canSpawn);
		Assert.False(Gm.pointSpawner.canSpawn);
		Chain(0.8f);
		Assert.True(Gm.pointSpawner.canSpawn);
		Assert.False(Gm.multiplierSpawner.canSpawn);
		Chain(0.8f);
		Assert.NotNull(GameObject.Find("point"));
		Assert.NotNull(GameObject.Find("multiplier"));
	}

	[Fact]
	public void Taps_DropDominoesInActiveSkin_ThatLandAsNext_AndAutomaticOnesDrop()
	{
		Level();
		Tap(-7);
		var dropped = Dominoes("spawned").Single();
		// With no skin bought, a tapped domino takes the colour of the first prefab.
		Assert.Equal(Gm.creator.dominoPrefabs[0].GetComponent<SpriteRenderer>().color, dropped.GetComponent<SpriteRenderer>().color);
		Host.Wait(0.8f);
		Assert.Equal("new", dropped.tag);
		Chain(1.6f);
		Assert.Contains(dropped.tag, new[] { "active", "old" });
		// A body past x 4 can only come from the automatic spawners, because the chain taps began
		// at -7.
		Assert.Contains(Object.FindObjectsOfType<Rigidbody2D>(), b => b.transform.position.x > 4);
	}

	[Fact]
	public void Chain_HandsOn_CameraFollows_HudScoreIsCameraX()
	{
		Level();
		Chain(5);
		Assert.Equal("old", Gm.startDomino.tag);
		var active = Dominoes("active").Single();
		Assert.Same(active.transform, Gm.GetComponent<CameraController>().target);
		Assert.True(Gm.score >= 2);
		Assert.Equal(Gm.score.ToString(), Gm.hudScoreText.text);
		// The HUD shows the score, and the score trails the camera's x by at most 1.1.
		Assert.InRange(Camera.main.transform.position.x - Gm.score, 0f, 1.1f);
	}

	[Fact]
	public void Score_SetsTier_GroundPickedByLevel_GroundsMoveAndTurn_DestroyersClear()
	{
		Level();
		// A score of 60 gives gravity -9, level 2 and a minimum gem spawn time of 3.
		Gm.score = 60;
		Host.Frame();
		Assert.Equal(-9f, Physics2D.gravity.y);
		Assert.Equal(2, Gm.level);
		Assert.Equal(3f, Gm.pointSpawner.minSpawnTime);
		Tap(12); // a dropped domino past the next section's trigger
		Host.Frame();
		var spawned = Object.FindObjectsOfType<BoxCollider2D>().Single(c => c.transform.position.x == 40 && c.CompareTag("ground") && c.transform.parent == null);
		// A new ground placed at x 40 is narrowed by between 2 and 6 steps of 0.075, which gives a
		// width of 19.55 to 19.85.
		Assert.InRange(spawned.size.x, 20 - 6 * 0.075f, 20 - 2 * 0.075f);
		var mover = ((GameObject)Object.Instantiate(Gm.grounds[3], new Vector3(0, -3), Quaternion.identity)).transform.FindChild("step");
		var turner = ((GameObject)Object.Instantiate(Gm.grounds[4], new Vector3(0, -3), Quaternion.identity)).transform.FindChild("step");
		Host.Wait(0.5f);
		Assert.True(mover.position.y > -3);
		Assert.True(turner.rotation.eulerAngles.z > 0);
		mover.root.position = new Vector3(-100, -3);
		Host.Frame();
		// A ground moved to x -100 is removed by the destroyers; Unity's overloaded == reports a
		// destroyed object as null.
		Assert.True(mover.root.gameObject == null);
	}

	[Fact]
	public void Gem_AddsOne_ColoursBackgroundFiveSeconds_ReportsGemAchievement()
	{
		Level();
		AutomaticDominoesFarAhead();
		Chain(2.4f);
		var gem = GameObject.Find("point").GetComponent<PointController>();
		// At 4 gems, one more reaches 5, the lowest gem tier, so gems-tier-1 is reported.
		Gm.gems = 4;
		TapThrough("point");
		Host.Wait(0.7f);
		Assert.Equal(5, Gm.gems);
		Assert.True(Gm.bgParticles.enableEmission);
		// The background colour is the entry of bgColors at the index of the gem's colour in
		// colors.
		Assert.Equal(gem.bgColors[Array.IndexOf(gem.colors, gem.color)], Gm.bgParticles.startColor);
		Assert.True(Games.progress.ContainsKey("gems-tier-1"));
		// Chain(5.6f) keeps the run going past the five-second gem effect, so emission can be seen
		// switching off.
		Chain(5.6f);
		Assert.False(Gm.gameOver);
		Assert.False(Gm.bgParticles.enableEmission);
	}

	[Fact]
	public void Multiplier_LastsFiveSecondsWithLoop_GemCountsTwoMeanwhile()
	{
		Level();
		AutomaticDominoesFarAhead();
		Chain(3.2f);
		TapThrough("multiplier");
		Host.Wait(0.7f);
		// After 0.7 s more than four of the multiplier's five seconds remain, and the fourth audio
		// source plays its loop.
		Assert.True(Gm.mTime > 4);
		Assert.True(Gm.audioSource[3].isPlaying);
		int gems = Gm.gems;
		TapThrough("point");
		Host.Wait(0.7f);
		// While the multiplier lasts, one gem counts as two.
		Assert.Equal(gems + 2, Gm.gems);
		Chain(4.8f);
		Assert.False(Gm.gameOver);
		Assert.True(Gm.mTime <= 0);
		Assert.False(Gm.audioSource[3].isPlaying);
	}

	[Fact]
	public void GameOver_ShowsMenuAndResults_SavesStats_PostsScoreAndAchievement()
	{
		PlayerPrefs.SetInt("gamesPlayed", 4);
		PlayerPrefs.SetInt("gems", 10);
		Level();
		Chain(3);
		// Three seconds with no taps end the run.
		Host.Wait(3);
		Assert.True(Gm.gameOver);
		int score = Gm.score;
		Assert.True(score > 0);
		Assert.True(Gm.gameOverMenu.activeSelf);
		Assert.Equal(score.ToString(), Gm.scoreText.text);
		Assert.Equal("BEST: " + score, Gm.bestScoreText.text);
		Assert.Equal(score, PlayerPrefs.GetInt("bestScore"));
		// The gems from this run are added to the 10 stored before, and gamesPlayed goes from 4 to
		// 5.
		Assert.Equal(10 + Gm.gems, PlayerPrefs.GetInt("gems"));
		Assert.Equal(5, PlayerPrefs.GetInt("gamesPlayed"));
		Assert.Equal(score, Games.scores["best-distance"]);
		Assert.True(Games.progress.ContainsKey("games-tier-1"));
	}

	[Fact]
	public void RunEnds_OnStall_MisplacedDrop_AndLeavingBounds()
	{
		Level();
		Host.Do("key S");
		// A start domino stopped dead ends the run after 3.9 to 4.2 s.
		Gm.startDomino.velocity = Vector2.zero;
		Host.Wait(3.9f);
		Assert.False(Gm.gameOver);
		Host.Wait(0.3f);
		Assert.True(Gm.gameOver);

		Launch();
		Level();
		// A drop one unit behind the -7 spot ends the run within a second.
		Tap(-8);
		Host.Wait(1);
		Assert.True(Gm.gameOver);

		Launch();
		Level();
		Host.Do("key S");
		// A domino far below the level ends the run on the next frame.
		Gm.startDomino.transform.position = new Vector3(-8, -30);
		Host.Frame();
		Assert.True(Gm.gameOver);
	}

	[Fact]
	public void Restart_Exit_Clear()
	{
		Level();
		GameOverAfterStart();
		Host.Do("click restart");
		Assert.False(Gm.gameStarted);
		Assert.True(Gm.tapToStart.activeSelf);
		// One finished run has been counted before clear resets the stats.
		Assert.True(PlayerPrefs.GetInt("bestScore") >= 0 && PlayerPrefs.GetInt("gamesPlayed") == 1);
		Host.Do("click clear");
		Assert.Equal(0, PlayerPrefs.GetInt("gamesPlayed"));
		Host.Do("click exit");
		Assert.True(Application.quit);
	}

	[Fact]
	public void Sound_KeptAcrossLoads_ClickSound_Pages_Links()
	{
		Level();
		var ui = Gm.GetComponent<InterfaceController>();
		Host.Do("click sound-off");
		// The click sound is played through the AudioSource on the GameManager object; lastShot is
		// the clip it played last.
		Assert.Same(ui.clickSound, GameObject.Find("GameManager").GetComponent<AudioSource>().lastShot);
		Assert.All(ui.audioSource, a => Assert.True(a.mute));
		GameOverAfterStart();
		Host.Do("click restart");
		// The restart reloads the scene, and the mute set before it still holds.
		Assert.True(Gm.GetComponent<InterfaceController>().soundOffButton.activeSelf);
		Assert.All(Gm.audioSource, a => Assert.True(a.mute));
		Host.Do("click sound-on");
		Assert.All(Gm.audioSource, a => Assert.False(a.mute));
		Host.Do("click shop");
		Assert.Contains(" shop", Host.Screen());
		Host.Do("click back");
		Assert.DoesNotContain(" shop", Host.Screen());
		Host.Do("click site");
		Assert.Contains("facebook.com", Application.openedURL);
		Host.Do("click more-games");
		Assert.Contains("play.google.com", Application.openedURL);
	}

	[Fact]
	public void Shop_BuysSkinWithGems_TicksFollow_NextRunDropsIt()
	{
		PlayerPrefs.SetInt("gems", 500);
		Level();
		Host.Do("click shop");
		Host.Do("click buy-skin 1");
		var shop = Object.FindObjectsOfType<ShopController>().Single();
		// Skin 1 costs 300 gems: 500 becomes 200.
		Assert.Equal(200, PlayerPrefs.GetInt("gems"));
		Assert.Equal("200", Gm.GetComponent<InterfaceController>().gems.text);
		Assert.True(shop.skins[1].transform.FindChild("unlocked").gameObject.activeSelf);
		Assert.True(shop.skins[1].transform.FindChild("checkedIcon").gameObject.activeSelf);
		Assert.False(shop.skins[0].transform.FindChild("checkedIcon").gameObject.activeSelf);
		GameOverAfterStart();
		Host.Do("click restart");
		// After the restart, a tap drops a domino in the colour of the skin just bought.
		Tap(-7);
		Assert.Equal(Gm.creator.dominoPrefabs[1].GetComponent<SpriteRenderer>().color, Dominoes("spawned").Single().GetComponent<SpriteRenderer>().color);
	}

	[Fact]
	public void Shop_TooFewGemsBuysNothing_OwnedSkinIsOnlySelected()
	{
		PlayerPrefs.SetInt("gems", 100);
		PlayerPrefs.SetInt("skin2", 1);
		Level();
		Host.Do("click shop");
		// 100 gems are too few for skin 1, which costs 300, so it stays locked. Skin 2 is already
		// owned, so it is selected without a charge.
		Host.Do("click buy-skin 1");
		Assert.Equal(0, PlayerPrefs.GetInt("skin1"));
		Host.Do("click buy-skin 2");
		Assert.Equal(100, PlayerPrefs.GetInt("gems"));
		Assert.Equal(2, PlayerPrefs.GetInt("activeSkin"));
		var skins = Object.FindObjectsOfType<ShopController>().Single().skins;
		Assert.True(skins[2].transform.FindChild("checkedIcon").gameObject.activeSelf);
		Assert.False(skins[0].transform.FindChild("checkedIcon").gameObject.activeSelf);
	}

	[Fact]
	public void GemsPack_UnpaidBuysNothing_CompletedPurchaseCreditsAndTurnsAdsOff()
	{
		Level();
		Host.Do("click shop");
		Host.Do("click buy-gems 0");
		Assert.Equal(0, PlayerPrefs.GetInt("gems"));
		Assert.Equal(0, PlayerPrefs.GetInt("gems0"));
		// The unpaid stub purchase does nothing, so raising the market event by hand stands for a
		// finished purchase of the 1000-gem pack.
		StoreEvents.OnMarketPurchase(StoreAssets.GEMS_1000, "", null);
		Host.Frame();
		Assert.Equal(1000, PlayerPrefs.GetInt("gems"));
		Assert.Equal(1, PlayerPrefs.GetInt("gems1"));
		Assert.Equal(1, PlayerPrefs.GetInt("noAds"));
		Assert.Contains("thankYou", Host.Screen());
		Assert.False(GameObject.Find("GameManager").GetComponent<AdDisplay>().banRequested);
	}

	[Fact]
	public void Store_RestoresOwnedPacksOnce_BalanceChangeTurnsAdsOff()
	{
		StoreInventory.balances["gems_400"] = 1;
		StoreInventory.balances["gems_3000"] = 1;
		Level();
		// The owned 400 and 3000 packs are credited at launch, 3400 gems in all. Raising the init
		// event again adds nothing more.
		Assert.Equal(3400, PlayerPrefs.GetInt("gems"));
		Assert.Equal(1, PlayerPrefs.GetInt("gems2"));
		StoreEvents.OnSoomlaStoreInitialized();
		Assert.Equal(3400, PlayerPrefs.GetInt("gems"));
		PlayerPrefs.SetInt("noAds", 0);
		// Any change in a pack's balance turns ads off again.
		StoreEvents.OnGoodBalanceChanged(StoreAssets.GEMS_400, 2, 1);
		Assert.Equal(1, PlayerPrefs.GetInt("noAds"));
	}

	[Fact]
	public void Banner_ShownAfterGameOver_HiddenAtNextStart_NoneOnceNoAds()
	{
		Level();
		Assert.False(AdMob.bannerShown);
		GameOverAfterStart();
		Assert.True(AdMob.bannerShown);
		Host.Do("click restart");
		Assert.False(AdMob.bannerShown);

		Launch();
		PlayerPrefs.SetInt("noAds", 1);
		Level();
		GameOverAfterStart();
		// With noAds set, a game over shows no banner.
		Assert.False(AdMob.bannerShown);
	}

	[Fact]
	public void Ads_InterstitialEveryFifthGameOver_WatchAdEveryThird_RewardsTwentyGems()
	{
		Level();
		for (int run = 1; run <= 5; run++)
		{
			GameOverAfterStart();
			// Over five runs in a row, the watch-ad button shows only after the third and one
			// interstitial only after the fifth.
			Assert.Equal(run == 3, Gm.watchAdButton.activeSelf);
			Assert.Equal(run == 5 ? 1 : 0, AdMob.interstitialsShown);
			if (run == 3)
			{
				int gems = PlayerPrefs.GetInt("gems");
				Host.Do("click watch-ad");
				// Watching the ad gives 20 gems and hides the button, so it cannot be used twice.
				Assert.Equal(gems + 20, PlayerPrefs.GetInt("gems"));
				Assert.False(Gm.watchAdButton.activeSelf);
			}
			Host.Do("click restart");
		}
	}

	[Fact]
	public void PlayGames_SignsInAtLaunch_ShowsLeaderboardAndAchievements()
	{
		Level();
		Assert.True(Social.localUser.authenticated);
		Host.Do("click leaderboard");
		// The leaderboard button opens the board the best score is posted to.
		Assert.Equal("leaderboard best-distance", Games.screen);
		Host.Do("click achievements");
		Assert.Equal("achievements", Games.screen);
	}

	[Fact]
	public void PlayGames_RefusedSignIn_ShowsLoginFailedForTwoSeconds()
	{
		Social.Active = new PlayGamesPlatform { refuseSignIn = true };
		Level();
		Host.Do("click leaderboard");
		Assert.Contains("loginFailed", Host.Screen());
		// The login-failed notice goes away within 2.1 s, and no Play Games screen is opened.
		Host.Wait(2.1f);
		Assert.DoesNotContain("loginFailed", Host.Screen());
		Host.Do("click achievements");
		Assert.Contains("loginFailed", Host.Screen());
		Assert.Null(Games.screen);
	}

	[Fact]
	public void Difficulty_TiersAtTheirEdges()
	{
		Level();
		// Each row is the score, gravity, level and minimum gem spawn time on either side of a
		// tier edge: 10 gives -5 and 11 gives -6. A pointMin of 0 skips the spawn-time check.
		foreach (var (score, gravity, level, pointMin) in new[] { (10, -5f, 0, 0f), (11, -6f, 0, 5f), (30, -7f, 0, 4f), (31, -8f, 1, 4f),
			(340, -12f, 5, 2f), (341, -13f, 6, 1f), (550, -13f, 6, 1f), (551, -14f, 6, 1f), (891, -15f, 6, 1f) })
		{
			Gm.score = score;
			Host.Frame();
			Assert.Equal((gravity, level), (Physics2D.gravity.y, Gm.level));
			if (pointMin > 0) Assert.Equal(pointMin, Gm.pointSpawner.minSpawnTime);
		}
	}

	[Fact]
	public void Achievements_NothingBelowLowestTier_OnlyHighestTierReached()
	{
		Level();
		var games = Gm.GetComponent<PlayGamesController>();
		games.ScoreAchievement(49);
		games.GemsInOneGameAchievement(4);
		games.PlayGamesAchievement(4);
		// 49 points, 4 gems and 4 games are each below the lowest tier, so nothing is reported.
		Assert.Empty(Games.progress);
		games.ScoreAchievement(450);
		games.GemsInOneGameAchievement(60);
		games.PlayGamesAchievement(50);
		// Each call reports only the highest tier reached: a score of 450 gives score-tier-4, 60
		// gems give gems-tier-5 and 50 games give games-tier-2.
		Assert.Equal(new[] { "games-tier-2", "gems-tier-5", "score-tier-4" }, Games.progress.Keys.OrderBy(k => k));
	}

	[Fact]
	public void UnsupportedAppStateClient_FailsWithItsMessage()
	{
		var client = new UnsupportedAppStateClient("no app state here");
		// Both calls throw NotImplementedException with the message given to the constructor.
		Assert.Equal("no app state here", Assert.Throws<NotImplementedException>(() => client.LoadState(0, null)).Message);
		Assert.Equal("no app state here", Assert.Throws<NotImplementedException>(() => client.UpdateState(0, new byte[0], null)).Message);
		Assert.Throws<ArgumentNullException>(() => new UnsupportedAppStateClient(null));
	}
}
