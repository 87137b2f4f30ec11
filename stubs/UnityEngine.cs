// Stand-in for the Unity 4 engine (UnityEngine), which cannot be had here. It holds only the types
// and members that the game scripts and the example call, each doing its work plainly: objects,
// components, the frame loop, scene loading through builders that the example registers, simple
// physics, audio time, IMGUI controls as data. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		// Fake null: a destroyed object equals null and converts to false.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (!a || !b) return !a && !b;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		internal Object Copy() { return (Object)MemberwiseClone(); }

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
		public static void Destroy(Object obj, float t = 0f) { if (obj) Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.kept = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		// The array has the asked type, so that scripts may cast it with "as T[]".
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(c => type.IsInstanceOfType(c)).ToList();
			var array = (Object[])Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) array[i] = found[i];
			return array;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true, kept;
		internal int id;
		Transform _transform;

		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws for a tag that is not
		/// defined in the tag manager.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get { return _transform; } }

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			_transform = new Transform();
			_transform.go = this;
			components.Add(_transform);
			id = ++Engine.lastId;
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			active = value;
			if (activeInHierarchy) Engine.AwakeTree(this);
		}

		public bool CompareTag(string t) { return tag == t; }

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			c.go = this;
			// Like Unity's serializer, public and [SerializeField] lists and arrays start empty.
			foreach (var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (f.GetValue(c) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
				if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (typeof(IList).IsAssignableFrom(f.FieldType) && !f.FieldType.IsInterface) f.SetValue(c, Activator.CreateInstance(f.FieldType));
			}
			components.Add(c);
			// While a scene is being built, Awake is put off until the builder ends, whereas Unity
			// calls Awake inside AddComponent on an active object.
			if (!Engine.building && activeInHierarchy) Engine.AwakeComponent(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(c => c); }
		public T GetComponentInParent<T>() where T : Component { return GetComponentsInParent<T>().FirstOrDefault(); }
		public T[] GetComponentsInParent<T>() where T : Component
		{
			var list = new List<T>();
			for (var t = transform; t != null; t = t.parent) list.AddRange(t.gameObject.components.OfType<T>().Where(c => c));
			return list.ToArray();
		}
		/// <summary>
		/// Inactive children are included here, while Unity's GetComponentsInChildren leaves them
		/// out by default.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var list = new List<T>(components.OfType<T>().Where(c => c));
			foreach (var child in transform.children) list.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return list.ToArray();
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		// Calls the method on every behaviour of the object, with the argument when it takes one.
		public void SendMessage(string methodName, object value = null)
		{
			// A method that no behaviour has is skipped silently here, whereas Unity by default
			// logs an error when a message has no receiver.
			foreach (var b in components.OfType<MonoBehaviour>().ToArray())
				if (b) Engine.Call(b, methodName, value);
		}

		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray(); }
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T GetComponentInParent<T>() where T : Component { return go.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>() where T : Component { return go.GetComponentsInParent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }
		public bool CompareTag(string t) { return go.CompareTag(t); }
		public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }

		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Rigidbody2D rigidbody2D { get { return go.rigidbody2D; } }
		public Collider collider { get { return go.collider; } }
		public Collider2D collider2D { get { return go.collider2D; } }
		public Renderer renderer { get { return go.renderer; } }
		public AudioSource audio { get { return go.audio; } }

		internal virtual void OnEngineAwake() { }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		/// <summary>
		/// Setting this calls neither OnEnable nor OnDisable here, unlike Unity.
		/// </summary>
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		// Calls the method later, also while the object is inactive, never after it is destroyed.
		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Pending { behaviour = this, method = methodName, at = Time.time + time }); }

		public void StartCoroutine(IEnumerator routine)
		{
			var r = new Engine.Pending { behaviour = this, routine = routine };
			if (r.Step()) Engine.routines.Add(r);
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public class WaitForEndOfFrame { }

	public class Transform : Component
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		internal Vector3 local;
		Vector3 euler;
		public Vector3 localScale = Vector3.one;

		public Vector3 localPosition { get { return local; } set { local = value; } }
		public Vector3 position
		{
			// The world position is the sum of the local offsets: parent rotation and scale are
			// ignored here, while Unity applies them.
			get { return parentT == null ? local : parentT.position + local; }
			set { local = parentT == null ? value : value - parentT.position; }
		}
		// Setting the parent keeps the world position.
		public Transform parent
		{
			get { return parentT; }
			set
			{
				var p = position;
				if (parentT != null) parentT.children.Remove(this);
				parentT = value;
				if (value != null) value.children.Add(this);
				position = p;
			}
		}
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public Transform FindChild(string n) { return children.FirstOrDefault(c => c.name == n); }

		public Quaternion rotation { get { return new Quaternion(euler); } set { euler = value.eulerAngles; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { euler = value; } }
		public void Rotate(Vector3 eulers) { euler += eulers; }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 right { get { return new Vector2(1, 0); } }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return a * d; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override string ToString() { return string.Format("({0:0.00}, {1:0.00})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		/// <summary>
		/// Only x and y are shown, with two decimals, unlike Unity, which shows all three values
		/// with one decimal.
		/// </summary>
		public override string ToString() { return string.Format("({0:0.00}, {1:0.00})", x, y); }
	}

	// Holds its Euler angles; only the turns the scripts make are needed.
	public struct Quaternion
	{
		Vector3 euler;
		internal Quaternion(Vector3 euler) { this.euler = euler; }
		public static Quaternion identity { get { return new Quaternion(Vector3.zero); } }
		public static Quaternion Euler(Vector3 euler) { return new Quaternion(euler); }
		public Vector3 eulerAngles { get { return new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z)); } }
		static float Wrap(float a) { a %= 360f; return a < 0 ? a + 360f : a; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 min { get { return center - size * 0.5f; } }
		public Vector3 max { get { return center + size * 0.5f; } }
		// Overlap is tested in x and y: the game plays in that plane.
		public bool Intersects(Bounds o) { return min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y; }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Clamp01(float f) { return Math.Max(0f, Math.Min(1f, f)); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}

	public static class Random
	{
		static System.Random random = new System.Random(0);
		static int _seed;
		public static int seed { get { return _seed; } set { _seed = value; random = new System.Random(value); } }
		public static float value { get { return (float)random.NextDouble(); } }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get { return Engine.dt; } }
	}

	public static class Screen
	{
		/// <summary>
		/// The size here is always 1136 by 640, where Unity gives the real screen size.
		/// </summary>
		public static int width { get { return 1136; } }
		public static int height { get { return 640; } }
	}

	public enum SystemLanguage { English, Japanese }
	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public static class Application
	{
		public static int targetFrameRate;
		public static string loadedLevelName { get; internal set; }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static SystemLanguage systemLanguage
		{
			get { return (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English; }
		}
		// The scene is loaded at the end of the frame.
		public static void LoadLevel(string name) { Engine.pendingLoad = name; }
		/// <summary>
		/// The address is only logged here; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("[url] " + url); }
	}

	public static class WWW
	{
		public static string EscapeURL(string s) { return EscapeURL(s, System.Text.Encoding.UTF8); }
		public static string EscapeURL(string s, System.Text.Encoding e) { return System.Web.HttpUtility.UrlEncode(s, e); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Out.WriteLine(message); }
	}

	// Strings kept in a file in the working directory, read at first use and written by Save.
	public static class PlayerPrefs
	{
		static string _path = "PlayerPrefs.json";
		static Dictionary<string, string> data;
		public static string path { get { return _path; } set { _path = value; data = null; } }
		static Dictionary<string, string> Data
		{
			get
			{
				if (data == null)
					data = File.Exists(_path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_path)) : new Dictionary<string, string>();
				return data;
			}
		}
		public static string GetString(string key, string defaultValue = "") { string v; return Data.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Data[key] = value; }
		public static void Save() { File.WriteAllText(_path, JsonSerializer.Serialize(Data)); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// Keys down and touches of this frame, set by the example.
	public static class Input
	{
		internal static HashSet<string> keys = new HashSet<string>();
		internal static List<Touch> touchList = new List<Touch>();
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static bool GetKeyDown(string key) { return keys.Contains(key); }
		/// <summary>
		/// Only "Jump" exists here, bound to the space key, and any other name gives false, where
		/// Unity throws for a button that is not set up.
		/// </summary>
		public static bool GetButtonDown(string button) { return button == "Jump" && keys.Contains("space"); }
		public static void Press(string key) { keys.Add(key); }
		public static void AddTouch(Vector2 position, TouchPhase phase) { touchList.Add(new Touch { position = position, phase = phase }); }
	}

	public class AudioClip : Object
	{
		public float length;
		public int frequency = 44100;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, playOnAwake;
		internal float playTime;
		public bool isPlaying { get; private set; }
		public int timeSamples { get { return clip ? (int)(playTime * clip.frequency) : 0; } }

		public void Play()
		{
			playTime = 0;
			isPlaying = clip;
			if (clip) Debug.Log("[sound] " + clip.name);
		}
		public void Stop() { isPlaying = false; }

		internal void Advance(float dt)
		{
			playTime += dt;
			if (playTime < clip.length) return;
			if (loop) playTime -= clip.length; else isPlaying = false;
		}
		internal override void OnEngineAwake() { if (playOnAwake) Play(); }
	}

	public enum ForceMode { Force, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public float mass = 1f;
		internal Vector3 force;
		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.VelocityChange) velocity += f;
			else force += f;
		}
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f, mass = 1f;
		internal Vector2 force;
		public void AddForce(Vector2 f) { force += f; }
	}

	public class PhysicsMaterial2D : Object
	{
		public float friction = 0.4f, bounciness;
	}

	// A box collider.
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 size = Vector3.one, center;
		public bool enabled = true;
		public Bounds bounds
		{
			get
			{
				var s = transform.localScale;
				return new Bounds(transform.position + center, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)));
			}
		}
	}

	public class Collider2D : Collider
	{
		public PhysicsMaterial2D sharedMaterial;
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		public Bounds bounds { get { return new Bounds(transform.position, transform.localScale); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TrailRenderer : Renderer
	{
		public float startWidth, endWidth, time;
	}

	public class Sprite : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		public void SetTextureOffset(string propertyName, Vector2 offset) { mainTextureOffset = offset; }
	}

	public class Animator : Behaviour
	{
		public string lastTrigger;
		public void SetTrigger(string name) { lastTrigger = name; }
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get { return Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c); }
		}
	}

	public class GUISkin : Object { }

	// IMGUI: OnGUI runs each frame; the example clicks a label or types into a field, and every
	// control drawn is remembered for "look".
	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static GUISkin skin;
		public static List<string> drawn = new List<string>();
		public static string clicked;
		public static int typedField = -1;
		public static string typedText;
		static int fieldIndex;

		internal static void BeginFrame() { drawn.Clear(); fieldIndex = 0; }
		internal static void EndFrame() { clicked = null; typedField = -1; }

		public static bool Button(Rect position, string text)
		{
			drawn.Add("button " + text);
			return clicked == text;
		}
		public static string TextField(Rect position, string text)
		{
			if (typedField == fieldIndex) text = typedText;
			drawn.Add("field " + fieldIndex++ + ": " + text);
			return text;
		}
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			int i = Array.IndexOf(texts, clicked);
			if (i >= 0) selected = i;
			drawn.Add("grid " + string.Join(" ", texts.Select((t, k) => k == selected ? "[" + t + "]" : t)));
			return selected;
		}
		public static void Box(Rect position, string text) { drawn.Add("box " + text); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			drawn.Add("window " + text);
			func(id);
			return clientRect;
		}
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) { return scrollPosition; }
		public static void EndScrollView() { }
	}

	// The engine's part: the frame loop, scene loading, Instantiate and Destroy, messages.
	public static class Engine
	{
		public const float dt = 1f / 60f;
		public static TextWriter Out = Console.Out;
		public static bool building;
		internal static int lastId;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static List<Pending> invokes = new List<Pending>(), routines = new List<Pending>();
		internal static string pendingLoad;
		public static int loads;
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
		static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

		internal class Pending
		{
			public MonoBehaviour behaviour;
			public string method;
			public IEnumerator routine;
			public float at;

			// Runs the coroutine to its next yield; false when it has ended.
			public bool Step()
			{
				try { if (!routine.MoveNext()) return false; }
				catch (Exception e) { Report(e); return false; }
				var wait = routine.Current as WaitForSeconds;
				at = Time.time + (wait != null ? wait.seconds : dt / 2);
				return true;
			}
		}

		public static IEnumerable<GameObject> SceneObjects { get { return objects.ToArray(); } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		// Takes the object and its children out of the scene: a prefab is never found or updated.
		public static GameObject MakePrefab(GameObject go)
		{
			objects.Remove(go);
			foreach (var c in go.transform.children) MakePrefab(c.gameObject);
			return go;
		}

		// Clears everything, kept objects too, and resets time.
		public static void Reset()
		{
			foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
			objects.Clear(); destroys.Clear(); invokes.Clear(); routines.Clear(); touching.Clear();
			Input.keys.Clear(); Input.touchList.Clear(); GUI.EndFrame();
			pendingLoad = null;
			Time.time = 0;
		}

		public static void LoadScene(string name)
		{
			foreach (var go in objects.ToArray())
				if (go.transform.parent == null && !go.kept) DestroyNow(go);
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Debug.Log("[scene] " + name + " is not built"); return; }
			Application.loadedLevelName = name;
			loads++;
			int first = lastId;
			building = true;
			try { build(); } finally { building = false; }
			foreach (var go in objects.Where(o => o.id > first).ToArray()) if (go.activeInHierarchy) AwakeTree(go);
		}

		public static void Frame()
		{
			Time.time += dt;
			foreach (var b in Behaviours())
			{
				if (b.started || !b.enabled) continue;
				b.started = true;
				var r = Call(b, "Start", null) as IEnumerator;
				if (r != null) b.StartCoroutine(r);
			}
			Physics();
			foreach (var b in Behaviours()) if (b.started && b.enabled) Call(b, "Update", null);
			foreach (var p in invokes.Where(p => p.at <= Time.time).OrderBy(p => p.at).ToArray())
			{
				invokes.Remove(p);
				if (p.behaviour) Call(p.behaviour, p.method, null);
			}
			foreach (var r in routines.ToArray())
			{
				if (!r.behaviour) routines.Remove(r);
				else if (r.at <= Time.time && r.behaviour.gameObject.activeInHierarchy && !r.Step()) routines.Remove(r);
			}
			foreach (var a in Active<AudioSource>()) if (a.isPlaying) a.Advance(dt);
			GUI.BeginFrame();
			foreach (var b in Behaviours()) if (b.enabled) Call(b, "OnGUI", null);
			GUI.EndFrame();
			Input.keys.Clear(); Input.touchList.Clear();
			for (var due = DueDestroys(); due.Length > 0; due = DueDestroys())
				foreach (var d in due) DestroyNow(d);
			if (pendingLoad != null) { var n = pendingLoad; pendingLoad = null; LoadScene(n); }
		}

		static Object[] DueDestroys()
		{
			var due = destroys.Where(d => d.Value <= Time.time).ToArray();
			destroys.RemoveAll(d => d.Value <= Time.time);
			return due.Select(d => d.Key).ToArray();
		}

		static MonoBehaviour[] Behaviours() { return Active<MonoBehaviour>().ToArray(); }
		static IEnumerable<T> Active<T>() where T : Component
		{
			return objects.ToArray().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>().ToArray()).Where(c => c && c.awoken);
		}

		internal static void AwakeTree(GameObject go)
		{
			foreach (var c in go.components.ToArray()) AwakeComponent(c);
			foreach (var t in go.transform.children.ToArray()) if (t.gameObject.active) AwakeTree(t.gameObject);
		}

		internal static void AwakeComponent(Component c)
		{
			if (c.awoken || !c) return;
			c.awoken = true;
			c.OnEngineAwake();
			var b = c as MonoBehaviour;
			if (b) Call(b, "Awake", null);
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			var go = o as GameObject;
			if (go)
			{
				foreach (var t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
				foreach (var c in go.components.ToArray()) DestroyNow(c);
				go.destroyed = true;
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
				objects.Remove(go);
				return;
			}
			var b = o as MonoBehaviour;
			if (b && b.awoken) Call(b, "OnDestroy", null);
			o.destroyed = true;
			var comp = o as Component;
			if (comp != null && !(comp is Transform)) comp.go.components.Remove(comp);
		}

		// Copies the object and its children; references inside the original point at the copies.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			var comp = original as Component;
			var src = comp != null ? comp.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var copy = CloneTree(src, map);
			foreach (var o in map.Values.OfType<Component>()) if (!(o is Transform)) Remap(o, map);
			copy.name = src.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (copy.activeInHierarchy) AwakeTree(copy);
			return comp != null ? map[comp] : copy;
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, active = src.active };
			go.transform.local = src.transform.local;
			go.transform.localScale = src.transform.localScale;
			go.transform.rotation = src.transform.rotation;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				var k = (Component)c.Copy();
				k.go = go; k.awoken = false; k.started = false;
				go.components.Add(k);
				map[c] = k;
			}
			foreach (var child in src.transform.children)
			{
				var t = CloneTree(child.gameObject, map).transform;
				t.parentT = go.transform;
				go.transform.children.Add(t);
			}
			return go;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			Func<object, object> m = v => { var o = v as Object; Object r; return !ReferenceEquals(o, null) && map.TryGetValue(o, out r) ? r : v; };
			for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var v = f.GetValue(c);
					if (v is Object) f.SetValue(c, m(v));
					else if (v is Array)
					{
						var a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++) a.SetValue(m(a.GetValue(i)), i);
						f.SetValue(c, a);
					}
					else if (v is IList && v.GetType().IsGenericType)
					{
						var l = (IList)Activator.CreateInstance(v.GetType());
						foreach (var e in (IList)v) l.Add(m(e));
						f.SetValue(c, l);
					}
				}
		}

		// Calls the named method (any access) of the behaviour, with the argument when it takes one.
		internal static object Call(MonoBehaviour b, string name, object arg)
		{
			var key = Tuple.Create(b.GetType(), name);
			MethodInfo mi;
			if (!methods.TryGetValue(key, out mi))
			{
				for (var t = b.GetType(); mi == null && t != null; t = t.BaseType)
					mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[key] = mi;
			}
			if (mi == null) return null;
			var ps = mi.GetParameters();
			try { return mi.Invoke(b, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) }); }
			catch (TargetInvocationException e) { Report(e.InnerException); return null; }
		}

		// Like Unity, an exception in a script is logged and the frame goes on.
		static void Report(Exception e)
		{
			Debug.Log("[exception] " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace.Split('\n')[0].Trim());
		}

		// Moves the bodies, rests falling 2D boxes on the box below, sends trigger messages.
		static void Physics()
		{
			foreach (var rb in Active<Rigidbody>())
			{
				rb.velocity += rb.force / rb.mass * dt;
				rb.force = Vector3.zero;
				if (rb.useGravity) rb.velocity += new Vector3(0, -9.81f * dt, 0);
				rb.transform.position += rb.velocity * dt;
			}
			var boxes = Active<Collider2D>().Where(c => c.enabled && !c.isTrigger).ToArray();
			foreach (var rb in Active<Rigidbody2D>().OrderBy(r => r.transform.position.y))
			{
				rb.velocity += rb.force * (dt / rb.mass) + new Vector2(0, -9.81f * rb.gravityScale * dt);
				rb.force = Vector2.zero;
				var box = rb.collider2D;
				var before = box ? box.bounds : new Bounds();
				rb.transform.position += (Vector3)(rb.velocity * dt);
				if (!box || box.isTrigger || rb.velocity.y >= 0) continue;
				var now = box.bounds;
				var below = boxes.Where(o => o != box && o.bounds.min.x < now.max.x && now.min.x < o.bounds.max.x && o.bounds.center.y < before.center.y);
				if (!below.Any()) continue;
				float top = below.Max(o => o.bounds.max.y);
				if (now.min.y >= top) continue;
				rb.transform.position += new Vector3(0, top - now.min.y, 0);
				rb.velocity = new Vector2(rb.velocity.x, 0);
			}
			var all = Active<Collider>().Where(c => c.enabled).ToArray();
			var now2 = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider a = all[i], b = all[j];
					// Neither side needs a Rigidbody here, while Unity sends trigger messages only
					// when one of the two has one. Only Enter messages are sent here; Unity also
					// sends Stay and Exit.
					if ((a is Collider2D) != (b is Collider2D) || !(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
					if (!a.bounds.Intersects(b.bounds)) continue;
					var pair = Tuple.Create(a, b);
					now2.Add(pair);
					if (touching.Contains(pair)) continue;
					string msg = a is Collider2D ? "OnTriggerEnter2D" : "OnTriggerEnter";
					if (a) a.gameObject.SendMessage(msg, b);
					if (b) b.gameObject.SendMessage(msg, a);
				}
			touching = now2;
		}
	}
}
