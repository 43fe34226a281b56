// Stand-in for the Unity engine: not Unity, only the members that Babel's scripts call,
// with the plain behaviour they rely on (frames, GUI, PlayerPrefs, Resources, physics, WWW).
// The Host class at the bottom is what the example host and the tests use to play Unity's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool dying, destroyed;

		public static implicit operator bool (Object o) { return (object)o != null && !o.destroyed; }
		public static bool operator == (Object a, Object b) { return (bool)a || (bool)b ? ReferenceEquals(a, b) : true; }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return o is Object other && this == other; }
		public override int GetHashCode () { return base.GetHashCode(); }

		public static void Destroy (Object o)
		{
			if (!o || o.dying) return;
			o.dying = true;
			Host.pendingDestroys.Add(o);
			if (o is GameObject go)
			{
				go.components.ForEach(c => Destroy(c));
				go.Children().ForEach(c => Destroy(c));
			}
		}

		public static Object Instantiate (Object original)
		{
			return ((GameObject)original).Copy(null);
		}

		/// <summary>
		/// The rotation is ignored here, while Unity applies it to the copy.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = ((GameObject)original).Copy(null);
			copy.transform.position = position;
			return copy;
		}

		public static void DontDestroyOnLoad (Object o)
		{
			((o as Component)?.gameObject ?? (GameObject)o).kept = true;
		}

		public static T FindObjectOfType<T> () where T : Component
		{
			return Host.objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c);
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public static GameObject Find (string name)
		{
			// The name must match exactly. Unity also accepts a slash-separated path.
			return Host.objects.FirstOrDefault(o => o && o.name == name);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			Host.Send(c, "Awake");
			return c;
		}

		public T GetComponent<T> () where T : Component
		{
			return components.OfType<T>().FirstOrDefault(c => c);
		}

		public T GetComponentInChildren<T> () where T : Component
		{
			return GetComponent<T>() ?? Children().Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c);
		}

		internal List<GameObject> Children ()
		{
			return Host.objects.Where(o => o.transform.parent == transform).ToList();
		}

		internal GameObject Copy (Transform parent)
		{
			GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name);
			copy.transform.parent = parent;
			copy.transform.local = transform.local;
			foreach (Component c in components.Where(c => c && !(c is Transform)))
			{
				Component cc = c.Clone();
				cc.gameObject = copy;
				copy.components.Add(cc);
			}
			Children().ForEach(child => child.Copy(copy.transform));
			copy.components.ForEach(c => Host.Send(c, "Awake"));
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool started;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }

		internal Component Clone ()
		{
			// Fields are copied as they stand, so references into the original hierarchy still
			// point there. Unity's Instantiate remaps them to the copy.
			Component c = (Component)MemberwiseClone();
			c.started = c.dying = false;
			return c;
		}
	}

	public class Transform : Component
	{
		internal Vector3 local;
		private Transform parentTransform;

		public Vector3 position
		{
			// Only the parent's position is added. Unity also applies the parent's rotation and
			// scale.
			get { return parent == null ? local : parent.position + local; }
			set { local = parent == null ? value : value - parent.position; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { Vector3 p = position; parentTransform = value; position = p; }
		}
	}

	public class MonoBehaviour : Component
	{
		/// <summary>
		/// Each routine resumes once per frame whatever it yields. Unity returns a Coroutine and
		/// waits on yielded instructions such as WaitForSeconds.
		/// </summary>
		public void StartCoroutine (IEnumerator routine)
		{
			if (routine.MoveNext())
				Host.coroutines.Add((this, routine));
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public override string ToString () { return $"({x:0.##}, {y:0.##}, {z:0.##})"; }
	}

	public struct Quaternion
	{
		/// <summary>
		/// Holds no components, so it carries no rotation. Unity's identity is (0, 0, 0, 1).
		/// </summary>
		public static Quaternion identity = new Quaternion();
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		public static Color black { get { return new Color(0, 0, 0); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains (Vector3 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public static class Mathf
	{
		public static float Abs (float f) { return Math.Abs(f); }
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random();
		public static int Range (int min, int max) { return random.Next(min, max); }
	}

	public static class Time
	{
		public static float time, timeScale = 1f;
		internal static float levelStart;
		public static float timeSinceLevelLoad { get { return time - levelStart; } }
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed values the host may change. In Unity they report the real display size.
		/// </summary>
		public static int width = 480, height = 800;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool anyKey, anyKeyDown;
		public static int touchCount;
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerCenter }
	public enum ScaleMode { StretchToFill, ScaleToFit }
	public enum ForceMode { Impulse }

	public class GUIStyleState { public Color textColor = Color.black; }

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
		public TextAnchor alignment;
	}

	public class Texture : Object { }

	public static class GUI
	{
		private static Vector3 offset;
		private static readonly Stack<Vector3> groups = new Stack<Vector3>();

		private static Rect Draw (Rect r, string text)
		{
			r.x += offset.x;
			r.y += offset.y;
			Host.drawn.Add((text, r));
			return r;
		}

		public static void Label (Rect position, string text, GUIStyle style)
		{
			if (style.normal.textColor.a > 0) Draw(position, text);
		}
		public static void DrawTexture (Rect position, Texture image) { Draw(position, "[" + image?.name + "]"); }
		public static void DrawTexture (Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }
		/// <summary>
		/// True once per click here. Unity's RepeatButton stays true each frame while held.
		/// </summary>
		public static bool RepeatButton (Rect position, string text, GUIStyle style) { return Button(position, text, style); }

		public static bool Button (Rect position, string text, GUIStyle style)
		{
			Rect r = Draw(position, text);
			if (Host.click == null || !r.Contains(Host.click.Value)) return false;
			Host.click = null;
			return true;
		}

		public static string TextField (Rect position, string text, GUIStyle style)
		{
			text += Host.typed;
			Host.typed = string.Empty;
			Draw(position, text);
			return text;
		}

		public static void BeginGroup (Rect position)
		{
			groups.Push(offset);
			offset += new Vector3(position.x, position.y, 0);
		}

		public static void EndGroup () { offset = groups.Pop(); }
	}

	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		private static string file;

		// where the prefs are kept; setting it reads what that file holds
		public static string path
		{
			get { return file; }
			set
			{
				file = value;
				prefs.Clear();
				if (File.Exists(file))
					foreach (var p in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file)))
						prefs[p.Key] = p.Value[0] == "I" ? int.Parse(p.Value[1]) : p.Value[0] == "F" ? float.Parse(p.Value[1], CultureInfo.InvariantCulture) : (object)p.Value[1];
			}
		}

		static PlayerPrefs () { path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"); }

		private static T Get<T> (string key, T missing) { return prefs.TryGetValue(key, out object v) && v is T t ? t : missing; }

		/// <summary>
		/// Every set rewrites the whole file. Unity keeps prefs in memory until Save or quit.
		/// </summary>
		private static void Set (string key, object value)
		{
			prefs[key] = value;
			File.WriteAllText(file, JsonSerializer.Serialize(prefs.ToDictionary(p => p.Key, p => new[] { p.Value is int ? "I" : p.Value is float ? "F" : "S", Convert.ToString(p.Value, CultureInfo.InvariantCulture) })));
		}

		public static bool HasKey (string key) { return prefs.ContainsKey(key); }
		public static int GetInt (string key) { return Get(key, 0); }
		public static float GetFloat (string key) { return Get(key, 0f); }
		public static string GetString (string key) { return Get(key, string.Empty); }
		public static void SetInt (string key, int value) { Set(key, value); }
		public static void SetFloat (string key, float value) { Set(key, value); }
		public static void SetString (string key, string value) { Set(key, value); }
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load (string path)
		{
			if (Host.prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
			if (!loaded.ContainsKey(path))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
				string name = Path.GetFileName(path);
				loaded[path] = File.Exists(file + ".png") ? new Texture { name = name } : File.Exists(file + ".wav") ? new AudioClip { name = name } : null;
			}
			return loaded[path];
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		/// <summary>
		/// Adds the force straight to velocity whatever the mode. Unity's Impulse divides it by
		/// mass, and Frame applies no gravity.
		/// </summary>
		public void AddForce (Vector3 force, ForceMode mode) { velocity += force; }
		public void AddForce (float x, float y, float z, ForceMode mode) { velocity += new Vector3(x, y, z); }
	}

	public class Collider : Component { }

	public struct ContactPoint { public Vector3 normal; }

	public class Collision
	{
		public ContactPoint[] contacts;
		public Vector3 relativeVelocity;
	}

	public static class Physics
	{
		public static bool Raycast (Vector3 origin, Vector3 direction, float maxDistance)
		{
			// Ignores colliders: a ray pointing down from a height between 0 and maxDistance hits,
			// as if ground lay at y = 0. For example, origin y 1.5 with maxDistance 2 gives true.
			return direction.y < 0 && origin.y >= 0 && origin.y <= maxDistance;
		}
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class Animator : Component
	{
		public string state;
		public float normalizedTime;
		public void Play (string stateName) { state = stateName; }
		public void Play (string stateName, int layer, float normalizedTime) { state = stateName; this.normalizedTime = normalizedTime; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public static string lastPlayed;
		public AudioClip clip;
		public float volume = 1f;
		public bool loop, isPlaying;

		public void Play () { isPlaying = true; lastPlayed = clip?.name; }
		public void Pause () { isPlaying = false; }
		public void PlayOneShot (AudioClip oneShot) { lastPlayed = oneShot?.name; }
	}

	public class WWW
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		public readonly string text = string.Empty, error;
		public bool isDone { get { return true; } }

		// the request is made at once, so it is done when the coroutine yields it
		public WWW (string url)
		{
			try
			{
				// Blocks until the reply or the 5-second timeout. Unity's WWW runs in the
				// background.
				HttpResponseMessage response = client.GetAsync(url).Result;
				text = response.Content.ReadAsStringAsync().Result;
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}

		public static string EscapeURL (string s) { return Uri.EscapeDataString(s); }
	}

	public static class Application
	{
		public static string loadedLevelName;
		internal static string levelToLoad;
		public static void LoadLevel (string name) { levelToLoad = name; }
		public static void Quit () { Host.quit = true; }
	}

	// What only the host needs: scenes and prefabs, one frame, clicks, typing, what was drawn.
	public static class Host
	{
		public const float step = 0.02f;
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		public static List<(string text, Rect rect)> drawn = new List<(string, Rect)>();
		public static bool quit;
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroys = new List<Object>();
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
		internal static Vector3? click;
		internal static string typed = string.Empty;

		public static void RegisterPrefab (GameObject prefab)
		{
			objects.Remove(prefab);
			prefabs[prefab.name] = prefab;
		}

		// calls the message on the component, private ones too, unless it is destroyed
		public static void Send (Component c, string message, params object[] args)
		{
			MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null && !c.dying) m.Invoke(c, args);
		}

		public static void SendToAll (GameObject o, string message, params object[] args)
		{
			o.components.ToList().ForEach(c => Send(c, message, args));
		}

		private static void SendToStarted (string message)
		{
			foreach (Component c in objects.ToList().SelectMany(o => o.components.ToList()).Where(c => c.started))
				Send(c, message);
		}

		public static void LoadLevel (string name)
		{
			objects.Where(o => !o.kept && o.transform.parent == null).ToList().ForEach(o => Object.Destroy(o));
			DoDestroys();
			Application.loadedLevelName = name;
			Time.levelStart = Time.time;
			scenes[name]();
		}

		private static void DoDestroys ()
		{
			foreach (Object o in pendingDestroys)
			{
				o.destroyed = true;
				if (o is GameObject go) objects.Remove(go);
				else ((Component)o).gameObject.components.Remove((Component)o);
			}
			pendingDestroys.Clear();
		}

		public static void Frame ()
		{
			Time.time += step * Time.timeScale;
			List<Component> starting;
			while ((starting = objects.ToList().SelectMany(o => o.components.ToList()).Where(c => !c.started).ToList()).Count > 0)
				foreach (Component c in starting)
				{
					c.started = true;
					Send(c, "Start");
				}
			if (Time.timeScale > 0)
			{
				SendToStarted("FixedUpdate");
				foreach (Rigidbody body in objects.ToList().Select(o => o.GetComponent<Rigidbody>()).Where(b => b))
					body.transform.position += body.velocity * step;
			}
			SendToStarted("Update");
			foreach (var co in coroutines.ToList())
				if (!co.owner || co.owner.dying || !co.routine.MoveNext())
					coroutines.Remove(co);
			drawn = new List<(string, Rect)>();
			SendToStarted("OnGUI");
			Input.anyKey = Input.anyKeyDown = false;
			click = null;
			DoDestroys();
			if (Application.levelToLoad != null)
			{
				string level = Application.levelToLoad;
				Application.levelToLoad = null;
				LoadLevel(level);
			}
		}

		// a click or touch at (x, y) in pixels, y from the top, for the next frame
		public static void Click (float x, float y)
		{
			click = new Vector3(x, y, 0);
			Input.mousePosition = new Vector3(x, Screen.height - y, 0);
			Input.anyKey = Input.anyKeyDown = true;
			Frame();
		}

		public static void Type (string text)
		{
			typed = text;
			Frame();
		}

		// clicks the middle of the button drawn last frame with that caption; false when there is none
		public static bool Press (string caption)
		{
			foreach (var (text, r) in drawn)
				if (text.Trim() == caption.Trim() && r.width > 0)
				{
					Click(r.x + r.width / 2, r.y + r.height / 2);
					return true;
				}
			return false;
		}
	}
}
