// Stand-in for the Unity engine, which can't run here: only the members that src/, its own classes
// and the example host call. Nothing is drawn, heard or path-found; scene loading, the frame loop,
// messages, coroutines, box triggers and straight-line agents are done for real so the scripts run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public override string ToString() => FormattableString.Invariant($"({x:0.0}, {y:0.0}, {z:0.0})");
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

		/// <summary>Unity's order: z, then x, then y, in degrees.</summary>
		public static Quaternion Euler(float x, float y, float z) => Axis(0f, 1f, 0f, y) * Axis(1f, 0f, 0f, x) * Axis(0f, 0f, 1f, z);
		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		static Quaternion Axis(float x, float y, float z, float degrees)
		{
			float half = (float)(degrees * Math.PI / 360.0), sin = (float)Math.Sin(half);
			return new Quaternion(x * sin, y * sin, z * sin, (float)Math.Cos(half));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0f) * Inverse(q);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Time
	{
		public static float deltaTime, timeScale = 1f;
		internal static float time;
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static void LoadLevel(int index) => Host.pending = index;
		public static void Quit() { Console.WriteLine("Application.Quit"); Host.quit = true; }
		/// <summary>
		/// This only prints the address; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL " + url);
	}

	/// <summary>Kept per program, as Unity keeps them per product, in a file in the user's folder.</summary>
	public static class PlayerPrefs
	{
		static readonly string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
			"unity-standin", Assembly.GetEntryAssembly()?.GetName().Name + ".prefs");
		static Dictionary<string, int> prefs;
		static Dictionary<string, int> Prefs => prefs ??= File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();
		public static int GetInt(string key) => Prefs.TryGetValue(key, out int value) ? value : 0;
		/// <summary>
		/// The file is written on every SetInt. Unity keeps changes in memory and writes them on
		/// quit or on PlayerPrefs.Save.
		/// </summary>
		public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }
		static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { B = 98 }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>Fed by the host for one frame: Host.Step clears it afterwards.</summary>
	public static class Input
	{
		public static readonly List<Touch> touches = new List<Touch>();
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
	}

	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			// The copy keeps the original's name, where Unity adds "(Clone)". The original's
			// children are not copied, unlike Unity, which copies the whole hierarchy.
			GameObject copy = new GameObject(original.name) { tag = original.tag };
			copy.activeSelf = original.activeSelf;
			copy.transform.position = position;
			foreach (Component c in original.components.Where(c => !(c is Transform)))
			{
				// Components are copied shallowly, so references that point inside the original
				// still point at the original. Unity redirects such references to the copy.
				Component clone = (Component)c.MemberwiseClone();
				if (clone is Behaviour b) b.awoken = b.started = false;
				if (clone is MonoBehaviour m) m.routines = new List<MonoBehaviour.Routine>();
				copy.Attach(clone);
			}
			Host.WakeAll(copy.transform);
			return copy;
		}

		public static void Destroy(Object obj)
		{
			// Only a GameObject can be destroyed here; a component throws InvalidCastException,
			// where Unity removes just that component. Destruction is immediate and sends no
			// OnDisable or OnDestroy, while Unity waits until the end of the frame.
			GameObject g = (GameObject)obj;
			foreach (Transform child in g.transform.children.ToList()) Destroy(child.gameObject);
			g.transform.parent = null;
			g.destroyed = true;
			g.components.ForEach(c => c.destroyed = true);
			Host.objects.Remove(g);
		}

		public static T[] FindObjectsOfType<T>() where T : Component =>
			Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			Attach(transform = new Transform());
			Host.objects.Add(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public void SetActive(bool value)
		{
			// Deactivating sends no OnDisable, unlike Unity. Reactivating sends OnEnable again
			// through WakeAll.
			if (value == activeSelf) return;
			activeSelf = value;
			if (value) Host.WakeAll(transform);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			if (activeInHierarchy) Host.Wake(new Component[] { c });
			return c;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		/// <summary>
		/// This also searches inactive children; Unity's GetComponentInChildren skips inactive
		/// objects unless asked to include them.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component =>
			GetComponent<T>() ?? transform.children.Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		public T GetComponentInParent<T>() where T : Component =>
			GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();

		public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
		public T GetComponentInParent<T>() where T : Component => gameObject.GetComponentInParent<T>();
	}

	/// <summary>No rotation of positions: a child keeps its offset from its parent.</summary>
	public class Transform : Component
	{
		Transform parentTransform;
		Vector3 offset;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 eulerAngles;

		public Vector3 position
		{
			get => parentTransform == null ? offset : parentTransform.position + offset;
			set => offset = parentTransform == null ? value : value - parentTransform.position;
		}

		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 keep = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = keep;
			}
		}

		public Transform root => parentTransform == null ? this : parentTransform.root;

		public void LookAt(Transform target)
		{
			Vector3 d = target.position - position;
			eulerAngles = new Vector3(Degrees(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z))), Degrees(Math.Atan2(d.x, d.z)), 0f);
		}

		static float Degrees(double radians) => (float)((radians * 180 / Math.PI + 360) % 360);

		internal bool IsChildOf(Transform t) => this == t || (parentTransform != null && parentTransform.IsChildOf(t));
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool awoken, started;
	}

	public class MonoBehaviour : Behaviour
	{
		internal class Routine
		{
			public IEnumerator body;
			public string name;
			public float until;
			public int frame;
		}

		internal List<Routine> routines = new List<Routine>();

		public static void print(object message) => Debug.Log(message);

		public void StartCoroutine(IEnumerator routine) => Run(new Routine { body = routine });
		public void StartCoroutine(string methodName) => Run(new Routine { body = (IEnumerator)Host.Send(this, methodName), name = methodName });
		public void StopCoroutine(string methodName) => routines.RemoveAll(r => r.name == methodName);
		public void Invoke(string methodName, float time) => StartCoroutine(Invoking(methodName, time, -1f));
		public void InvokeRepeating(string methodName, float time, float repeatRate) => StartCoroutine(Invoking(methodName, time, repeatRate));

		IEnumerator Invoking(string methodName, float time, float repeatRate)
		{
			yield return new WaitForSeconds(time);
			while (true)
			{
				Host.Send(this, methodName);
				if (repeatRate < 0) yield break;
				yield return new WaitForSeconds(repeatRate);
			}
		}

		void Run(Routine r)
		{
			routines.Add(r);
			Resume(r);
		}

		/// <summary>Runs the routine to its next yield: null waits a frame, WaitForSeconds scaled time.</summary>
		internal void Resume(Routine r)
		{
			r.frame = Host.frame;
			if (!r.body.MoveNext()) routines.Remove(r);
			else r.until = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0f);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);

		internal bool Overlaps(BoxCollider o)
		{
			Vector3 d = transform.position - o.transform.position;
			return Math.Abs(d.x) * 2 < size.x + o.size.x && Math.Abs(d.y) * 2 < size.y + o.size.y && Math.Abs(d.z) * 2 < size.z + o.size.z;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SkinnedMeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
	}

	public class AnimationState
	{
		public float length;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public string playing;
		/// <summary>
		/// An unknown name creates an empty state here; Unity returns null.
		/// </summary>
		public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : states[name] = new AnimationState();
		/// <summary>
		/// This only records the name in playing, and the name stays until the next CrossFade.
		/// Unity blends to the clip over time.
		/// </summary>
		public void CrossFade(string animation) => playing = animation;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;
		/// <summary>
		/// isPlaying stays true until Stop; in Unity it turns false when a clip that does not loop
		/// ends.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	/// <summary>
	/// What Unity's player does around the scripts, for the host program: the scenes by build index,
	/// loading, and the frame step.
	/// </summary>
	public static class Host
	{
		public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		public static bool quit;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static int pending = -1, frame;
		static bool loading;
		static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>One frame of the given unscaled length.</summary>
		public static void Step(float seconds)
		{
			if (pending >= 0) Load();
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (Behaviour b in Live())
				if (Running(b) && !b.started) { b.started = true; Send(b, "Start"); }
			Each("Update");
			// Routines of an inactive object wait and go on once it is active again. Unity stops
			// them when the object is deactivated.
			foreach (MonoBehaviour m in Live().OfType<MonoBehaviour>())
				foreach (MonoBehaviour.Routine r in m.routines.ToList())
					if (m && m.gameObject.activeInHierarchy && m.routines.Contains(r) && r.frame < frame && Time.time >= r.until) m.Resume(r);
			Triggers();
			Each("LateUpdate");
			Input.touches.Clear();
			Input.keysDown.Clear();
		}

		static Behaviour[] Live() => Object.FindObjectsOfType<Behaviour>();
		static bool Running(Behaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

		static void Each(string message)
		{
			foreach (Behaviour b in Live())
				if (Running(b) && b.started) Send(b, message);
		}

		/// <summary>Drops the scene, runs its builder, then wakes what the builder made active.</summary>
		static void Load()
		{
			int index = pending;
			pending = -1;
			objects.ToList().ForEach(Object.Destroy);
			touching.Clear();
			Application.loadedLevel = index;
			loading = true;
			scenes[index]();
			loading = false;
			WakeAll(null);
		}

		internal static void WakeAll(Transform under) =>
			Wake(objects.Where(g => g.activeInHierarchy && (under == null || g.transform.IsChildOf(under))).SelectMany(g => g.components).ToList());

		internal static void Wake(IEnumerable<Component> components)
		{
			if (loading) return;
			foreach (Behaviour b in components.OfType<Behaviour>())
			{
				if (!b.gameObject.activeInHierarchy) continue;
				if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
				if (b.enabled) Send(b, "OnEnable");
			}
		}

		/// <summary>Calls the named method, private or public, if the script has one.</summary>
		internal static object Send(Behaviour b, string message, params object[] args)
		{
			if (!methods.TryGetValue((b.GetType(), message), out MethodInfo m))
				methods[(b.GetType(), message)] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		static void Triggers()
		{
			List<BoxCollider> cs = Object.FindObjectsOfType<BoxCollider>().Where(c => c.enabled).ToList();
			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
			// Any two enabled box colliders on different objects trigger here. Unity needs
			// isTrigger on one of them and a Rigidbody in the pair.
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
					if (cs[i].gameObject != cs[j].gameObject && cs[i].Overlaps(cs[j])) now.Add((cs[i], cs[j]));
			foreach ((BoxCollider, BoxCollider) pair in now) Touch(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach ((BoxCollider, BoxCollider) pair in touching) if (!now.Contains(pair)) Touch(pair, "OnTriggerExit");
			touching = now;
		}

		static void Touch((BoxCollider a, BoxCollider b) pair, string message)
		{
			foreach (Behaviour s in pair.a.gameObject.components.OfType<Behaviour>().ToList()) if (s) Send(s, message, pair.b);
			foreach (Behaviour s in pair.b.gameObject.components.OfType<Behaviour>().ToList()) if (s) Send(s, message, pair.a);
		}
	}
}

namespace UnityEngine.UI
{
	public class Slider : Behaviour
	{
		float current;
		public float minValue, maxValue = 1f;
		public float value { get => current; set => current = Math.Clamp(value, minValue, maxValue); }
	}

	public class Text : Behaviour
	{
		public string text = "";
	}
}

namespace UnityEngine.AI
{
	/// <summary>Walks straight to its destination at speed: there is no navigation mesh.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		Vector3 destination;
		bool moving;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			return moving = true;
		}

		void Update()
		{
			if (!moving) return;
			Vector3 d = destination - transform.position;
			float step = speed * Time.deltaTime;
			transform.position = d.magnitude <= step ? destination : transform.position + d * (step / d.magnitude);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { buildIndex = Application.loadedLevel };
	}
}

namespace UnityEngine.EventSystems
{
	/// <summary>Held only so that CanvasHandler's using of this namespace resolves.</summary>
	public class EventSystem : Behaviour { }
}
