// Stand-in for the Unity engine: not Unity, only the members that the game scripts call, plus the
// frame loop a host needs (SceneManager.Register, LoadScene, Step). No physics and no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		[NonSerialized] internal bool destroyed;

		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object o) => SceneManager.doomed.Add(o);
		public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).transform.root.gameObject.kept = true;
		public static T[] FindObjectsOfType<T>() where T : Component =>
			SceneManager.objects.Where(g => g.activeInHierarchy && g.live).SelectMany(g => g.components.OfType<T>()).ToArray();

		/// <summary>Copies the object with its children and every component's fields; references
		/// into the copied tree point at the copy.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			// Only a GameObject can be copied here; Unity's Instantiate also takes a component and
			// returns the copy of that component.
			var copy = Clone(((GameObject)original).transform, map);
			// Every instance field without NonSerialized is copied here, private ones included.
			// Unity copies only serialized fields, meaning public ones or those marked
			// SerializeField.
			foreach (var pair in map.Where(p => p.Key is Component))
				for (var t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var c in map.Values.OfType<MonoBehaviour>()) SceneManager.Joined(c);
			return copy;
		}

		static GameObject Clone(Transform t, Dictionary<Object, Object> map)
		{
			var g = new GameObject(t.gameObject.name) { tag = t.gameObject.tag, activeSelf = t.gameObject.activeSelf };
			map[t.gameObject] = g;
			map[t] = g.transform;
			foreach (var c in t.gameObject.components.Skip(1))
			{
				var n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = g;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (var child in t.children) Clone(child, map).transform.Attach(g.transform);
			return g;
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
			if (!(v is Array a)) return v;
			var copy = (Array)a.Clone();
			for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
			return copy;
		}
	}

	public class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool prefab, kept;
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		internal bool live => !destroyed && !transform.root.gameObject.prefab;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			SceneManager.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			SceneManager.Joined(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		/// <summary>
		/// Only the flag changes here; Unity also calls OnEnable or OnDisable on the object's
		/// scripts.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
		public bool CompareTag(string t) => tag == t;
		/// <summary>
		/// Only whole names match here; Unity's Find also accepts a path with slashes.
		/// </summary>
		public static GameObject Find(string name) => SceneManager.objects.FirstOrDefault(g => g.name == name && g.live && g.activeInHierarchy);

		public void SendMessage(string method, object arg = null)
		{
			// Nothing is reported here when no script has the method. Unity, by default, logs an
			// error for a message that has no receiver.
			foreach (var c in components.OfType<MonoBehaviour>().ToList()) SceneManager.Call(c, method, arg);
		}
	}

	public class Component : Object
	{
		[NonSerialized] public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public bool CompareTag(string t) => gameObject.tag == t;
		public void SendMessage(string method, object arg = null) => gameObject.SendMessage(method, arg);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;
		[NonSerialized] internal List<(IEnumerator routine, float time, int frame)> routines = new List<(IEnumerator, float, int)>();
		[NonSerialized] internal List<(string method, float time)> invokes = new List<(string, float)>();

		/// <summary>Runs to the first yield at once; null resumes next frame, WaitForSeconds once
		/// that much game time has passed.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (!routine.MoveNext()) return;
			var wait = routine.Current is WaitForSeconds w ? w.seconds : 0f;
			routines.Add((routine, Time.time + wait, SceneManager.frame + 1));
		}

		public void StartCoroutine(string method)
		{
			var m = SceneManager.Method(GetType(), method);
			if (m == null) Debug.LogError("Coroutine '" + method + "' couldn't be started!");
			else StartCoroutine((IEnumerator)m.Invoke(this, null));
		}

		public void StopAllCoroutines() => routines.Clear();
		public void Invoke(string method, float time) => invokes.Add((method, Time.time + time));
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;

		/// <summary>Setting the parent keeps the world position, as in Unity.</summary>
		public Transform parent
		{
			get => parentTransform;
			set { var p = position; Attach(value); position = p; }
		}

		internal void Attach(Transform p)
		{
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
		}

		public Transform root => parentTransform == null ? this : parentTransform.root;
		public Vector3 position
		{
			// Only parent positions are summed here; parent rotation and scale, which Unity
			// applies, play no part.
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}
		public Transform FindChild(string n) => children.FirstOrDefault(c => c.gameObject.name == n);
		/// <summary>
		/// Angles are added here and never wrapped into 0 to 360 as Unity's eulerAngles are. A tip
		/// of -9 degrees reads back as -9, not 351, which keeps the host's reach of -z / 45
		/// positive.
		/// </summary>
		public void Rotate(Vector3 eulers) => rotation.eulerAngles += eulers;
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1f;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine(message);
	}

	/// <summary>Kept in memory for the run; a missing key reads as 0.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
		public static float GetFloat(string key) => values.TryGetValue(key, out var v) && v is float f ? f : 0f;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
		/// <summary>
		/// Nothing is written to disk here, unlike Unity's Save.
		/// </summary>
		public static void Save() { }
	}

	public static class Application
	{
		public static bool quit;
		public static string openedURL;
		public static void LoadLevel(string name) => SceneManager.next = name;
		public static void Quit() => quit = true;
		public static void OpenURL(string url) { openedURL = url; Console.WriteLine("open " + url); }
	}

	public enum KeyCode { S, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>The host sets the touches and held keys of a frame.</summary>
	public static class Input
	{
		public static List<Touch> touches = new List<Touch>();
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int i) => touches[i];
		public static bool GetKey(KeyCode key) => keys.Contains(key);
	}

	public class Camera : Behaviour
	{
		public static Camera main => SceneManager.objects.FirstOrDefault(o => o.CompareTag("MainCamera") && o.live && o.activeInHierarchy)?.GetComponent<Camera>();
		/// <summary>Screen units are world units from the camera's centre.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + p;
	}

	public enum ForceMode2D { Force, Impulse }

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1f;
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			// Force mode is ignored here; Unity applies it as a continuous force.
			if (mode == ForceMode2D.Impulse) velocity = velocity + force * (1f / mass);
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public class Collision2D
	{
		public Collider2D collider;
	}

	public class Animation : Behaviour
	{
		public string playing;
		public void Play(string clip) => playing = clip;
		public void Stop() => playing = null;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public bool mute, isPlaying;
		public AudioClip lastShot;
		public int shots;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) { lastShot = clip; shots++; }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission;
		public Color startColor;
	}

	public class ParticleSystemRenderer : Component
	{
		public int sortingOrder;
	}

	public class SpriteRenderer : Behaviour
	{
		public Color color = new Color(1, 1, 1);
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity => default;
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => default;
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

		public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
		{
			float dx = target.x - current.x, dy = target.y - current.y, d = (float)Math.Sqrt(dx * dx + dy * dy);
			return d <= maxDistanceDelta || d == 0 ? target : new Vector2(current.x + dx / d * maxDistanceDelta, current.y + dy / d * maxDistanceDelta);
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => default;
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		/// <summary>A critically damped approach that would reach the target in about smoothTime.</summary>
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime)
		{
			return new Vector3(Damp(current.x, target.x, ref velocity.x, smoothTime), Damp(current.y, target.y, ref velocity.y, smoothTime),
				Damp(current.z, target.z, ref velocity.z, smoothTime));
		}

		// Exact step of x'' = -2w x' - w^2 (x - target), w = 2 / smoothTime, over one frame.
		static float Damp(float current, float target, ref float velocity, float smoothTime)
		{
			double w = 2.0 / Math.Max(0.0001f, smoothTime), t = Time.deltaTime, c0 = current - target, c1 = velocity + w * c0, e = Math.Exp(-w * t);
			velocity = (float)((c1 - w * (c0 + c1 * t)) * e);
			return (float)(target + (c0 + c1 * t) * e);
		}
	}

	public static class Mathf
	{
		public static float PingPong(float t, float length)
		{
			float m = t % (2 * length);
			return m <= length ? m : 2 * length - m;
		}
		// Halves go to the even number, as in Unity.
		public static float Round(float f) => (float)Math.Round(f);
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static int Range(int min, int max) => min >= max ? min : rng.Next(min, max);
		/// <summary>
		/// The maximum is never returned here, while Unity's float Range can return it.
		/// </summary>
		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>The frame loop: the host registers scene builders, loads one and steps frames.</summary>
	public static class SceneManager
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> doomed = new List<Object>();
		internal static int frame;
		internal static string next;
		static List<MonoBehaviour> waking;
		static Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		/// <summary>Runs each frame after Start and before Update, as Unity's physics step does.</summary>
		public static Action physics;

		public static void Register(string name, Action build) => builders[name] = build;

		/// <summary>Marks a tree the builder made as a prefab: no lifecycle, not found; its copies are live.</summary>
		public static GameObject Prefab(GameObject root)
		{
			root.prefab = true;
			return root;
		}

		/// <summary>Drops every object, time, input and the stored prefs: a new run.</summary>
		public static void Reset()
		{
			foreach (var g in objects.ToList()) Remove(g);
			doomed.Clear();
			next = null;
			Time.time = 0;
			Time.timeScale = 1;
			Input.touches.Clear();
			Input.keys.Clear();
			PlayerPrefs.DeleteAll();
			Application.quit = false;
		}

		/// <summary>Destroys the live objects but the DontDestroyOnLoad ones and builds the named scene.</summary>
		public static void LoadScene(string name)
		{
			// The scene is built at once here; Unity's LoadScene completes the load on a later
			// frame.
			foreach (var g in objects.Where(g => !g.transform.root.gameObject.kept).ToList()) Remove(g);
			waking = new List<MonoBehaviour>();
			builders[name]();
			var woken = waking;
			waking = null;
			foreach (var c in woken) Joined(c);
			EndFrame();
		}

		internal static void Joined(Component c)
		{
			if (!(c is MonoBehaviour b)) return;
			if (waking != null) waking.Add(b);
			else if (b.gameObject.live) Call(b, "Awake");
		}

		public static void Step(float deltaTime)
		{
			frame++;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			var all = objects.Where(g => g.live).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			Func<MonoBehaviour, bool> running = b => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
			foreach (var b in all.Where(b => !b.started && running(b)).ToList())
			{
				b.started = true;
				Call(b, "Start");
			}
			physics?.Invoke();
			foreach (var b in all.Where(b => b.started)) if (running(b)) Call(b, "Update");
			foreach (var b in all.Where(b => !b.destroyed))
			{
				foreach (var r in b.routines.ToList())
					if (b.routines.Contains(r) && r.frame <= frame && r.time <= Time.time)
					{
						b.routines.Remove(r);
						b.StartCoroutine(r.routine);
					}
				foreach (var i in b.invokes.ToList())
					if (i.time <= Time.time && b.invokes.Remove(i)) Call(b, i.method);
			}
			foreach (var b in all.Where(b => b.started)) if (running(b)) Call(b, "LateUpdate");
			EndFrame();
		}

		static void EndFrame()
		{
			foreach (var o in doomed.ToList())
			{
				if (o is GameObject g) Remove(g);
				else if (o is Component c && c.gameObject.components.Remove(c)) Kill(c);
			}
			doomed.Clear();
			if (next == null) return;
			var name = next;
			next = null;
			LoadScene(name);
		}

		static void Remove(GameObject g)
		{
			foreach (Transform child in g.transform) Remove(child.gameObject);
			g.transform.Attach(null);
			objects.Remove(g);
			g.destroyed = true;
			g.components.ForEach(Kill);
		}

		static void Kill(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour b) { b.routines.Clear(); b.invokes.Clear(); }
		}

		internal static MethodInfo Method(Type t, string name)
		{
			if (!methods.TryGetValue((t, name), out var m))
				methods[(t, name)] = m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m;
		}

		/// <summary>Calls a script's method by name, as Unity's messages do; an exception is logged
		/// and the frame goes on.</summary>
		internal static void Call(MonoBehaviour b, string name, object arg = null)
		{
			var m = Method(b.GetType(), name);
			try { m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
		}
	}
}
