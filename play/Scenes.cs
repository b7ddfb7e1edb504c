// Builds the game's two scenes in code from the real classes, with blank placeholder art and
// sound, joined as the scripts expect.
using System;
using System.Collections.Generic;
using System.Linq;
using Soomla;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Host
{
	/// <summary>Buttons by the name that `click` takes: the object that must show, and its handler.</summary>
	static Dictionary<string, (GameObject button, Action<int> click)> buttons;
	/// <summary>
	/// Panels by name: Screen lists the ones that are active in the hierarchy, and Panel fills this
	/// table as it makes each one.
	/// </summary>
	static Dictionary<string, GameObject> panels;
	/// <summary>
	/// One colour per creator prefab, so the creator gets three prefabs, as many as the shop has
	/// skins.
	/// </summary>
	static readonly Color[] skinColors = { new Color(1, 1, 1), new Color(1, 0.8f, 0), new Color(0.3f, 0.6f, 1) };

	/// <summary>
	/// Only a LevelLoader is built here; Screen answers "splash" until a camera carrying a
	/// GameManager exists, and only Level builds one.
	/// </summary>
	static void Splash()
	{
		new GameObject("LevelLoader").AddComponent<LevelLoader>();
	}

	static void Level()
	{
		// Both tables are made anew on each Level build, so entries for objects that the scene
		// load destroyed do not carry over.
		buttons = new Dictionary<string, (GameObject, Action<int>)>();
		panels = new Dictionary<string, GameObject>();

		// First, so that AdDisplay has its AdMobPlugin before PlayGamesController asks for ads.
		var manager = new GameObject("GameManager");
		manager.AddComponent<AudioSource>();
		var ads = manager.AddComponent<AdDisplay>();
		ads.AD_UNIT_ID = "banner-unit";
		ads.INTERSTITIAL_ID = "interstitial-unit";
		// Screen finds this object by the name "GameManager" and reads the plugin's bannerShown;
		// the plugin also sends its callbacks to its own object, so AdDisplay must share it.
		manager.AddComponent<AdMobPlugin>();
		var store = manager.AddComponent<StoreController>();

		// The "MainCamera" tag lets Camera.main find this object; Click and Screen reach
		// GameManager and InterfaceController through it, so those must stay on it.
		var cam = Obj("Main Camera", null, 0, 0, "MainCamera");
		// ScreenToWorldPoint here adds the camera position, so a tap's x is measured from this
		// point and moves with the camera.
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		var gm = cam.AddComponent<GameManager>();
		var ui = cam.AddComponent<InterfaceController>();
		var games = cam.AddComponent<PlayGamesController>();
		var follow = cam.AddComponent<CameraController>();
		gm.anim = cam.AddComponent<Animation>();
		gm.audioSource = Enumerable.Range(0, 4).Select(i => Obj("audio" + i, cam, 0, 0).AddComponent<AudioSource>()).ToArray();
		// Clone copies the array but not the sources in it, so both scripts drive the same four
		// AudioSource children.
		ui.audioSource = (AudioSource[])gm.audioSource.Clone();
		// Click calls PlayClickSound on this controller before each handler runs.
		ui.clickSound = Clip("click");
		games.leaderboard = "best-distance";
		// Ids gives five names per kind, from "games-tier-1" to "games-tier-5".
		games.playGamesAchievements = Ids("games");
		games.scoreAchievements = Ids("score");
		games.gemsInOneGameAchievements = Ids("gems");

		var bg = Obj("bgParticles", cam, 0, 0);
		bg.AddComponent<ParticleSystemRenderer>();
		gm.bgParticles = bg.AddComponent<ParticleSystem>();

		// Ground 0 sits at y -3 and is 1 tall, so its top is -2.5; adding the half height 1 gives
		// -1.5, so this domino starts at rest and does not fall. Contacts tips only "active"
		// bodies, and this one has no foot trigger.
		var start = Domino("startDomino", "active", null);
		start.transform.position = new Vector3(-8, -1.5f);
		gm.startDomino = start.GetComponent<Rigidbody2D>();
		follow.gm = gm;
		follow.target = start.transform;
		follow.smooth = 0.3f;

		gm.creator = Obj("dominoCreator", cam, 0, 0).AddComponent<DominoCreator>();
		gm.creator.power = 10;
		// Creator prefabs are tagged "spawned", a tag that Contacts also lets fire a
		// GroundSpawner, and each carries a "downTrigger" at its foot.
		gm.creator.dominoPrefabs = skinColors.Select(c => Prefab(Domino("domino", "spawned", "downTrigger", c))).ToArray();
		gm.spawner = Obj("spawner", cam, 0, 0).AddComponent<Spawner>();
		// The spawn points are children of the camera, so they keep their offsets (5, 6) and (10,
		// 6) from it while it follows the domino.
		gm.spawner.spawnPosLeft = Obj("left", cam, 5, 6).transform;
		gm.spawner.spawnPosRight = Obj("right", cam, 10, 6).transform;
		// The spawner's prefab is tagged "spawnedA" with a "downTriggerA" foot. Contacts'
		// GroundSpawner pass takes only "active" or "spawned" bodies, so these never fire one.
		gm.spawner.prefab = Prefab(Domino("domino", "spawnedA", "downTriggerA"));
		gm.spawner.power = 10;
		gm.spawner.minSpawnTime = 3;
		gm.spawner.maxSpawnTime = 6;
		gm.pointSpawner = Obj("pointSpawner", cam, 6, 1).AddComponent<PointSpawner>();
		gm.pointSpawner.pointPrefab = Prefab(Gem());
		gm.pointSpawner.minSpawnTime = 6;
		gm.pointSpawner.maxSpawnTime = 12;
		gm.multiplierSpawner = Obj("multiplierSpawner", cam, 7, 2).AddComponent<MultiplierSpawner>();
		gm.multiplierSpawner.pointPrefab = Prefab(Multiplier());
		gm.multiplierSpawner.minSpawnTime = 20;
		gm.multiplierSpawner.maxSpawnTime = 40;
		// Both boxes are centred on the camera. Contacts records each root collider whose centre
		// lies inside a box and sends OnTriggerExit2D once it is outside again. The domino box is
		// 40 by 24 and the ground box 80 by 40.
		Bounds(cam, Destroyer.destroyerTypes.domino, 40, 24);
		Bounds(cam, Destroyer.destroyerTypes.ground, 80, 40);
		// Each Ground(i) for i from 0 to 20 is made and then marked as a prefab, so the array
		// index is the section number.
		gm.grounds = Enumerable.Range(0, 21).Select(i => Prefab(Ground(i))).ToArray();
		// A second, live section 0 is the floor at the start; the prefab made above is never
		// found.
		Ground(0).transform.position = new Vector3(0, -3);

		var canvas = Obj("canvas", null, 0, 0);
		ui.gems = Label("gems", canvas);
		gm.tapToStart = Panel("tapToStart", canvas, true);
		gm.scoreGroup = Obj("scoreGroup", canvas, 0, 0);
		gm.hudScoreText = Label("hudScore", gm.scoreGroup);
		// Click needs the button's object to be active in the hierarchy, so "restart" works only
		// while gameOver shows.
		gm.gameOverMenu = Panel("gameOver", canvas, false);
		gm.scoreText = Label("score", gm.gameOverMenu);
		gm.bestScoreText = Label("best", gm.gameOverMenu);
		Button("restart", gm.gameOverMenu, n => gm.RestartGame());
		gm.watchAdButton = Panel("watchAd", gm.gameOverMenu, false);
		// Tied to the watchAd panel itself, so "watch-ad" needs both that panel and gameOver to
		// show.
		buttons["watch-ad"] = (gm.watchAdButton, n => games.ShowAdCall());

		var menus = Obj("menus", canvas, 0, 0);
		// The "on" button shows while sound is on and turns it off; the "off" one turns it back on.
		ui.soundOnButton = Panel("soundOn", menus, true);
		buttons["sound-off"] = (ui.soundOnButton, n => ui.SoundOnOff(false));
		ui.soundOffButton = Panel("soundOff", menus, false);
		buttons["sound-on"] = (ui.soundOffButton, n => ui.SoundOnOff(true));
		Button("exit", menus, n => gm.ExitGame());
		Button("clear", menus, n => gm.ClearKeys());
		Button("leaderboard", menus, n => games.ShowLeaderboard());
		Button("achievements", menus, n => games.ShowAchievements());
		Button("site", menus, n => ui.VisitSite());
		Button("more-games", menus, n => ui.PlayGames());
		games.loginFailed = Panel("loginFailed", menus, false);

		// The shop starts hidden; "shop" opens it through ShowPage and "back" closes it.
		var shop = Panel("shop", menus, false);
		store.shop = shop;
		Button("shop", menus, n => ui.ShowPage(shop));
		Button("back", shop, n => ui.HidePage(shop));
		var shopController = shop.AddComponent<ShopController>();
		shopController.skins = Enumerable.Range(0, 3).Select(i => Item("skin" + i, shop, true)).ToArray();
		shopController.prices = new[] { 0, 300, 1000 };
		shopController.gemsPacks = Enumerable.Range(0, 4).Select(i => Item("gemsPack" + i, shop, false)).ToArray();
		shopController.buySomeGems = Panel("buySomeGems", shop, true);
		shopController.thankYou = Panel("thankYou", shop, false);
		// Both buy buttons are tied to the shop panel, so they work only while it shows, and the
		// click number picks the item: "click buy-skin 2" calls BuySkin(2).
		buttons["buy-skin"] = (shop, n => shopController.BuySkin(n));
		buttons["buy-gems"] = (shop, n => shopController.BuyGemsPack(n));
	}

	/// <summary>
	/// The parent setter keeps world position, and the new object starts at the origin, so
	/// localPosition is set after parenting to place the object x, y from its parent.
	/// </summary>
	static GameObject Obj(string name, GameObject parent, float x, float y, string tag = null)
	{
		var g = new GameObject(name);
		if (tag != null) g.tag = tag;
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y);
		return g;
	}

	/// <summary>
	/// A tree marked here is not live. Its components get no Awake when the scene's wake list runs,
	/// get no Start or Update, and are not found. Only its Instantiate copies come alive.
	/// </summary>
	static GameObject Prefab(GameObject root) => SceneManager.Prefab(root);
	static AudioClip Clip(string name) => new AudioClip { name = name };
	static string[] Ids(string kind) => Enumerable.Range(1, 5).Select(i => kind + "-tier-" + i).ToArray();

	/// <summary>
	/// Adding it to panels makes Screen list it by name while it and its parents are active; shows
	/// sets whether it starts active.
	/// </summary>
	static GameObject Panel(string name, GameObject parent, bool shows)
	{
		var g = Obj(name, parent, 0, 0);
		g.SetActive(shows);
		panels[name] = g;
		return g;
	}

	/// <summary>
	/// Buttons are made active and are not panels, so Screen never lists them, and whether they can
	/// be clicked depends on their parents.
	/// </summary>
	static void Button(string name, GameObject parent, Action<int> click) => buttons[name] = (Obj(name, parent, 0, 0), click);

	static Text Label(string name, GameObject parent)
	{
		var t = Obj(name, parent, 0, 0).AddComponent<Text>();
		// Labels start at "0", which is what Screen prints until a script sets them.
		t.text = "0";
		return t;
	}

	/// <summary>A shop entry with its locked and unlocked looks, and a tick for skins.</summary>
	static GameObject Item(string name, GameObject shop, bool tick)
	{
		var g = Obj(name, shop, 0, 0);
		// The locked look starts active; the unlocked look and the tick start hidden.
		Obj("locked", g, 0, 0);
		Obj("unlocked", g, 0, 0).SetActive(false);
		if (tick) Obj("checkedIcon", g, 0, 0).SetActive(false);
		return g;
	}

	/// <summary>A domino two units tall, its landing trigger at the foot and its over trigger at the top.</summary>
	static GameObject Domino(string name, string tag, string trigger, Color color = default)
	{
		var d = Obj(name, null, 0, 0, tag);
		d.AddComponent<Rigidbody2D>();
		// Two units tall to match Half in Contacts: a domino rests when its centre is 1 above the
		// floor's top.
		d.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 2);
		// The spawner's prefab passes no colour, and a default Color has every channel at 0.
		d.AddComponent<SpriteRenderer>().color = color;
		d.AddComponent<DominoController>().hitSounds = new[] { Clip("hit1"), Clip("hit2") };
		// The foot trigger sits at local y -1 and is tagged with its own name. Hit sends
		// OnTriggerEnter2D to the children below the centre on landing (top false), and to those
		// above it when a domino tips onto the floor (top true).
		if (trigger != null) Obj(trigger, d, 0, -1, trigger).AddComponent<TriggersController>();
		// At local y +1, so Hit reaches this trigger when a tipping domino falls onto the floor.
		Obj("overTrigger", d, 0, 1, "overTrigger").AddComponent<TriggersController>();
		return d;
	}

	static GameObject Gem()
	{
		var g = Obj("point", null, 0, 0, "point");
		g.AddComponent<SpriteRenderer>();
		// Contacts sends OnTriggerEnter2D to an enabled CircleCollider2D when a falling body
		// passes it within its radius in x, 0.5 by default, and within the span the body covers
		// that frame.
		g.AddComponent<CircleCollider2D>().isTrigger = true;
		var p = g.AddComponent<PointController>();
		p.pointSound = Clip("point");
		// The effects start hidden.
		p.expl = Effect("expl", g);
		p.count1 = Effect("count1", g);
		p.count2 = Effect("count2", g);
		p.colors = new[] { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1) };
		p.bgColors = new[] { new Color(0.5f, 0, 0), new Color(0, 0.5f, 0), new Color(0, 0, 0.5f) };
		return g;
	}

	static GameObject Multiplier()
	{
		var g = Obj("multiplier", null, 0, 0, "multiplier");
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<CircleCollider2D>().isTrigger = true;
		var m = g.AddComponent<MultiplierController>();
		m.pointSound = Clip("multiplier");
		m.expl = Effect("expl", g);
		return g;
	}

	static GameObject Effect(string name, GameObject parent)
	{
		var e = Obj(name, parent, 0, 0);
		e.AddComponent<ParticleSystem>();
		e.SetActive(false);
		return e;
	}

	static void Bounds(GameObject cam, Destroyer.destroyerTypes type, float width, float height)
	{
		// The name is the enum name plus "Destroyer", for instance "dominoDestroyer".
		var d = Obj(type + "Destroyer", cam, 0, 0);
		var box = d.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(width, height);
		d.AddComponent<Destroyer>().destroyerType = type;
	}

	/// <summary>Section i is 20 units apart from the next, with a gap that widens with i and a
	/// next section a little higher or lower; every fifth from 3 has a moving step, from 4 a
	/// turning one.</summary>
	static GameObject Ground(int i)
	{
		var g = Obj("ground", null, 0, 0, "ground");
		// The width is 20 - 0.075 i: 20 for i 0 and 18.5 for i 20. With centres 20 apart, sections
		// of one width leave a gap of 0.075 i, which is 1.5 at i 20.
		g.AddComponent<BoxCollider2D>().size = new Vector2(20 - i * 0.075f, 1);
		// At local x -10, the section's left end. Contacts sends it OnTriggerEnter2D in each frame
		// in which an "active" or "spawned" body has reached its x.
		var spawner = Obj("groundSpawner", g, -10, 0).AddComponent<GroundSpawner>();
		// The y offset is (i % 3 - 1) * 0.5: -0.5 for i 0, 0 for i 1 and +0.5 for i 2, then
		// repeating.
		spawner.spawnPos = Obj("spawnPos", g, 20, (i % 3 - 1) * 0.5f).transform;
		// Steps appear only where i % 5 is 3 or 4: moving ones for 3, 8, 13 and 18, turning ones
		// for 4, 9, 14 and 19.
		if (i % 5 < 3) return g;
		// At the right end of the section. Its box is not a trigger, so Contacts treats it as
		// solid floor for a domino above it.
		var step = Obj("step", g, 10, 0, "ground");
		step.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1);
		var move = step.AddComponent<GroundMove>();
		move.moverType = i % 5 == 3 ? GroundMove.moverTypes.move : GroundMove.moverTypes.rotate;
		move.height = 1;
		move.rotationSpeed = 90;
		return g;
	}
}
