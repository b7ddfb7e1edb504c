// The example host: does the engine's part for the game scripts. It starts at "Splash", runs
// frames of 1/60 s, reads one input a line from standard input (key S|Escape, tap X, wait SECONDS,
// click NAME [N]), prints what the screen shows after each, and sends the contacts of a plain
// rule set for physics. A click is followed by three frames, so that a scene it loads has started.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static partial class Host
{
	public const float FrameTime = 1f / 60;

	public static void Main()
	{
		Launch();
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null)
			Console.WriteLine(Do(line));
	}

	public static void Launch()
	{
		SceneManager.Reset();
		inside.Clear();
		SceneManager.Register("Splash", Splash);
		SceneManager.Register("Level", Level);
		SceneManager.physics = Contacts;
		SceneManager.LoadScene("Splash");
	}

	public static void Frame()
	{
		SceneManager.Step(FrameTime);
		Input.touches.Clear();
		Input.keys.Clear();
	}

	public static void Wait(float seconds)
	{
		for (float t = 0; t < seconds; t += FrameTime) Frame();
	}

	/// <summary>Plays one input line and answers with what the screen shows.</summary>
	public static string Do(string line)
	{
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w.FirstOrDefault())
		{
			case "key": Input.keys.Add(Enum.Parse<KeyCode>(w[1])); Frame(); break;
			case "tap": Input.touches.Add(new Touch { position = new Vector2(Number(w[1]), 0), phase = TouchPhase.Began }); Frame(); break;
			case "wait": Wait(Number(w[1])); break;
			case "click": Click(w[1], w.Length > 2 ? int.Parse(w[2]) : 0); Wait(0.05f); break;
			default: return "inputs: key S|Escape, tap X, wait SECONDS, click NAME [N]";
		}
		return Screen();
	}

	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>A button can be clicked while it shows; each plays the click sound, then its handler.</summary>
	static void Click(string name, int n)
	{
		if (Camera.main == null || !buttons.TryGetValue(name, out var b) || !b.button.activeInHierarchy)
		{
			Console.WriteLine("no button " + name + " shows; buttons: " + (buttons == null ? "" : string.Join(" ", buttons.Keys)));
			return;
		}
		Camera.main.GetComponent<InterfaceController>().PlayClickSound();
		b.click(n);
	}

	public static string Screen()
	{
		var gm = Camera.main?.GetComponent<GameManager>();
		if (gm == null) return "splash";
		var shows = panels.Where(p => p.Value.activeInHierarchy).Select(p => p.Key).ToList();
		if (GameObject.Find("GameManager").GetComponent<AdMobPlugin>().bannerShown) shows.Add("banner");
		return "score " + gm.hudScoreText.text + " gems " + gm.GetComponent<InterfaceController>().gems.text + " best " + gm.bestScoreText.text
			+ " | " + string.Join(" ", shows);
	}

	// The physics rules. A domino is 2 units tall and stands on the highest solid box below it.
	const float Half = 1f;
	static HashSet<(Destroyer, Collider2D)> inside = new HashSet<(Destroyer, Collider2D)>();

	static float Top(BoxCollider2D c) => c.transform.position.y + c.size.y / 2;

	static void Contacts()
	{
		var solid = Object.FindObjectsOfType<BoxCollider2D>().Where(c => !c.isTrigger && c.enabled).ToList();
		var bodies = Object.FindObjectsOfType<Rigidbody2D>();
		var pickups = Object.FindObjectsOfType<CircleCollider2D>();
		foreach (var body in bodies)
		{
			var p = body.transform.position;
			var floor = solid.Where(c => c.gameObject != body.gameObject && Math.Abs(c.transform.position.x - p.x) < c.size.x / 2 + 0.2f
				&& Top(c) <= p.y - Half + 0.01f).OrderBy(Top).LastOrDefault();
			float low = floor == null ? float.MinValue : Top(floor) + Half;
			if (p.y > low + 0.01f)
			{
				// Falling: it picks up what it passes through and lands on the floor.
				body.velocity.y += Physics2D.gravity.y * Time.deltaTime;
				float y = Math.Max(p.y + body.velocity.y * Time.deltaTime, low);
				foreach (var c in pickups)
				{
					var q = c.transform.position;
					if (c.enabled && Math.Abs(q.x - p.x) < c.radius && q.y < p.y + Half && q.y > y - Half)
						c.SendMessage("OnTriggerEnter2D", body.GetComponent<Collider2D>());
				}
				body.transform.position = new Vector3(p.x, y, p.z);
				if (y > low) continue;
				body.velocity.y = 0;
				Hit(body.gameObject, floor, false);
			}
			else if (body.CompareTag("active") && body.velocity.x > 0)
			{
				// Pushed: it tips over, handing on to a landed domino within reach, or falls onto the floor.
				body.transform.Rotate(new Vector3(0, 0, -9 * body.velocity.x * Time.deltaTime));
				float reach = -body.transform.rotation.eulerAngles.z / 45;
				var next = solid.FirstOrDefault(c => c.CompareTag("new") && c.transform.position.x > p.x
					&& c.transform.position.x - p.x <= reach && Math.Abs(c.transform.position.y - p.y) < 2 * Half);
				if (next != null)
				{
					next.GetComponent<Rigidbody2D>().velocity.x = body.velocity.x;
					Hit(body.gameObject, next, false);
				}
				else if (reach >= 2 * Half)
				{
					body.velocity = Vector2.zero;
					Hit(body.gameObject, floor, true);
				}
			}
		}
		foreach (var spawner in Object.FindObjectsOfType<GroundSpawner>())
		{
			var body = bodies.FirstOrDefault(b => (b.CompareTag("active") || b.CompareTag("spawned"))
				&& b.transform.position.x >= spawner.transform.position.x);
			if (body != null) spawner.SendMessage("OnTriggerEnter2D", body.GetComponent<Collider2D>());
		}
		foreach (var destroyer in Object.FindObjectsOfType<Destroyer>())
		{
			var box = destroyer.GetComponent<BoxCollider2D>();
			var d = destroyer.transform.position;
			foreach (var c in Object.FindObjectsOfType<Collider2D>().Where(c => c.transform.parent == null))
			{
				var q = c.transform.position;
				if (Math.Abs(q.x - d.x) <= box.size.x / 2 && Math.Abs(q.y - d.y) <= box.size.y / 2) inside.Add((destroyer, c));
				else if (inside.Remove((destroyer, c))) destroyer.SendMessage("OnTriggerExit2D", c);
			}
		}
	}

	/// <summary>A domino meets another collider: its body, and the triggers at its top or at its foot.</summary>
	static void Hit(GameObject domino, Collider2D other, bool top)
	{
		domino.SendMessage("OnCollisionStay2D", new Collision2D { collider = other });
		foreach (Transform t in domino.transform)
			if (t.localPosition.y > 0 == top) t.gameObject.SendMessage("OnTriggerEnter2D", other);
	}
}
