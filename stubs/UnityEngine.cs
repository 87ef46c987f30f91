// Stand-in for the Unity engine: a plain scene, transforms, physics raycasts and the frame loop that the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object o) => o is not null && !o.destroyed;

		/// <summary>
		/// Destroy acts at once here and calls no OnDestroy, while Unity destroys at the end of the
		/// current frame.
		/// </summary>
		public static void Destroy (Object o)
		{
			if (o is GameObject g) {
				g.transform.SetParent (null);
				foreach (Transform t in g.transform.Walk ()) {
					Engine.scene.Remove (t.gameObject);
					t.gameObject.destroyed = true;
				}
			} else if (o is Component c && c.gameObject) {
				c.gameObject.components.Remove (c);
				c.destroyed = true;
			}
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		internal List<Component> components = new List<Component> ();
		bool activeSelf = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.scene.Add (this);
		}

		public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// No OnEnable or OnDisable is sent here, unlike Unity.
		/// </summary>
		public void SetActive (bool value) => activeSelf = value;

		/// <summary>
		/// Unity calls Awake inside AddComponent. Here Awake and Start wait for the next
		/// Engine.Frame.
		/// </summary>
		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add (c);
			if (c is MonoBehaviour m)
				Engine.fresh.Add (m);
			return c;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public T GetComponentInChildren<T> () => GetComponentsInChildren<T> ().FirstOrDefault ();
		/// <summary>
		/// Inactive children are included here, while Unity's default leaves them out.
		/// </summary>
		public T[] GetComponentsInChildren<T> () => transform.Walk ().SelectMany (t => t.gameObject.components.OfType<T> ()).ToArray ();

		public static GameObject Find (string name) => Engine.scene.Find (g => g.name == name && g.activeInHierarchy);
		public static GameObject FindGameObjectWithTag (string tag) => FindGameObjectsWithTag (tag).FirstOrDefault ();
		public static GameObject[] FindGameObjectsWithTag (string tag) => Engine.scene.Where (g => g.tag == tag && g.activeInHierarchy).ToArray ();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine (IEnumerator routine) => Engine.Step (routine);
	}

	public class Transform : Component
	{
		Transform parentTransform;
		List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => parentTransform; set => SetParent (value); }
		public int childCount => children.Count;
		public Transform GetChild (int index) => children [index];
		public Transform Find (string name) => children.Find (c => c.gameObject.name == name);

		public void SetParent (Transform p)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			parentTransform?.children.Remove (this);
			parentTransform = p;
			p?.children.Add (this);
			position = pos;
			rotation = rot;
		}

		public Vector3 position {
			get => parentTransform ? parentTransform.TransformPoint (localPosition) : localPosition;
			set => localPosition = parentTransform ? parentTransform.InverseTransformPoint (value) : value;
		}

		public Quaternion rotation {
			get => parentTransform ? parentTransform.rotation * localRotation : localRotation;
			set => localRotation = parentTransform ? Quaternion.Inverse (parentTransform.rotation) * value : value;
		}

		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler (value); }
		public Vector3 forward => rotation * new Vector3 (0, 0, 1);

		Vector3 TransformPoint (Vector3 p)
		{
			Vector3 l = localPosition + localRotation * new Vector3 (localScale.x * p.x, localScale.y * p.y, localScale.z * p.z);
			return parentTransform ? parentTransform.TransformPoint (l) : l;
		}

		internal Vector3 InverseTransformPoint (Vector3 p)
		{
			if (parentTransform)
				p = parentTransform.InverseTransformPoint (p);
			Vector3 l = Quaternion.Inverse (localRotation) * (p - localPosition);
			return new Vector3 (l.x / localScale.x, l.y / localScale.y, l.z / localScale.z);
		}

		public void LookAt (Transform target)
		{
			Vector3 d = target.position - position;
			rotation = Quaternion.Euler (-MathF.Asin (d.y / d.magnitude) * Mathf.Rad2Deg, MathF.Atan2 (d.x, d.z) * Mathf.Rad2Deg, 0);
		}

		public void Translate (Vector3 translation, Space relativeTo) => position = position + translation;

		internal IEnumerable<Transform> Walk () => children.ToArray ().SelectMany (c => c.Walk ()).Prepend (this);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one => new Vector3 (1, 1, 1);
		internal float this [int i] => i == 0 ? x : i == 1 ? y : z;
		public float magnitude => MathF.Sqrt (x * x + y * y + z * z);
		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float k) => new Vector3 (a.x * k, a.y * k, a.z * k);
		public static Vector3 operator * (float k, Vector3 a) => a * k;
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion (0, 0, 0, 1);
		public static Quaternion Inverse (Quaternion q) => new Quaternion (-q.x, -q.y, -q.z, q.w);

		// Unity's order: Z first, then X, then Y.
		public static Quaternion Euler (float x, float y, float z) => Axis (0, 1, 0, y) * Axis (1, 0, 0, x) * Axis (0, 0, 1, z);
		public static Quaternion Euler (Vector3 e) => Euler (e.x, e.y, e.z);

		static Quaternion Axis (float ax, float ay, float az, float degrees)
		{
			float h = degrees * Mathf.Deg2Rad / 2, s = MathF.Sin (h);
			return new Quaternion (ax * s, ay * s, az * s, MathF.Cos (h));
		}

		public Vector3 eulerAngles => new Vector3 (
			Degrees (MathF.Asin (Math.Clamp (2 * (w * x - y * z), -1, 1))),
			Degrees (MathF.Atan2 (2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
			Degrees (MathF.Atan2 (2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));

		static float Degrees (float radians) => (radians * Mathf.Rad2Deg + 360) % 360;

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion (v.x, v.y, v.z, 0) * Inverse (q);
			return new Vector3 (r.x, r.y, r.z);
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
		public static float Tan (float f) => MathF.Tan (f);
		public static float Round (float f) => MathF.Round (f);
		public static int Max (int a, int b) => Math.Max (a, b);

		public static float DeltaAngle (float from, float to)
		{
			float d = (to - from) % 360;
			return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		internal static Color Lerp (Color c, Color d, float k) => new Color (c.r + (d.r - c.r) * k, c.g + (d.g - c.g) * k, c.b + (d.b - c.b) * k, c.a + (d.a - c.a) * k);
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32 (byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color (Color32 c) => new Color (c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		public static implicit operator Color32 (Color c) => new Color32 (Byte (c.r), Byte (c.g), Byte (c.b), Byte (c.a));
		static byte Byte (float f) => (byte)MathF.Round (Math.Clamp (f, 0, 1) * 255);
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Transform transform;
		internal float distance;
	}

	public class BoxCollider : Component
	{
		public Vector3 size = Vector3.one;
	}

	public static class Physics
	{
		public static bool Raycast (Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit { distance = maxDistance };
			foreach (GameObject g in Engine.scene.Where (g => g.activeInHierarchy && (1 << g.layer & layerMask) != 0)) {
				BoxCollider box = g.GetComponent<BoxCollider> ();
				if (!box)
					continue;
				// Slab test in the box's own space, where the ray keeps its world length scale.
				Vector3 o = g.transform.InverseTransformPoint (ray.origin);
				Vector3 d = g.transform.InverseTransformPoint (ray.origin + ray.direction) - o;
				float near = 0, far = hit.distance;
				for (int i = 0; i < 3; i++) {
					float a = (-box.size [i] / 2 - o [i]) / d [i], b = (box.size [i] / 2 - o [i]) / d [i];
					near = Math.Max (near, Math.Min (a, b));
					far = Math.Min (far, Math.Max (a, b));
				}
				if (near <= far)
					hit = new RaycastHit { transform = g.transform, distance = near };
			}
			return hit.transform;
		}
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5, fieldOfView = 60, nearClipPlane = 0.3f;
		public Color backgroundColor;
		public float aspect => (float)Screen.width / Screen.height;

		// Orthographic projection: the ray starts on the screen's point and runs along the view.
		public Ray ScreenPointToRay (Vector3 p)
		{
			// The ray is orthographic even when orthographic is false, while Unity casts a
			// perspective ray then.
			float k = orthographicSize * 2 / Screen.height;
			Vector3 offset = new Vector3 ((p.x - Screen.width / 2f) * k, (p.y - Screen.height / 2f) * k, 0);
			return new Ray (transform.position + transform.rotation * offset, transform.forward);
		}
	}

	public static class Screen
	{
		public static int width = 800, height = 600;
	}

	public class Material
	{
		public Color color = new Color (1, 1, 1, 1);
		public Shader shader;
	}

	public class Shader
	{
		public string name;
		/// <summary>
		/// An unknown name still gives a shader here, where Unity returns null.
		/// </summary>
		public static Shader Find (string name) => new Shader { name = name };
	}

	public class Renderer : Component
	{
		public Material sharedMaterial = new Material ();
		public int sortingOrder;
	}

	public class MeshRenderer : Renderer
	{
	}

	public enum KeyCode { None, Escape }

	public enum Space { World }

	public enum RuntimePlatform { WindowsPlayer, LinuxPlayer, OSXPlayer }

	// The host sets these for each frame; the engine clears the one-frame states after it.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool multiTouchEnabled, mouseDown, mouseHeld, mouseUp;
		public static KeyCode keyUp;
		public static bool GetMouseButtonDown (int button) => button == 0 && mouseDown;
		public static bool GetMouseButton (int button) => button == 0 && mouseHeld;
		public static bool GetMouseButtonUp (int button) => button == 0 && mouseUp;
		public static bool GetKeyUp (KeyCode key) => key == keyUp;
	}

	public static class PlayerPrefs
	{
		public static string path = "playerprefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values => values ??= File.Exists (path)
			? File.ReadAllLines (path).Select (l => l.Split ('=')).ToDictionary (p => p [0], p => int.Parse (p [1]))
			: new Dictionary<string, int> ();

		public static bool HasKey (string key) => Values.ContainsKey (key);
		public static int GetInt (string key) => Values.TryGetValue (key, out int v) ? v : 0;
		/// <summary>
		/// The file is written on every change here. Unity keeps changes in memory until
		/// PlayerPrefs.Save or quitting.
		/// </summary>
		public static void SetInt (string key, int value) { Values [key] = value; Save (); }
		public static void DeleteAll () { Values.Clear (); Save (); }
		static void Save () => File.WriteAllLines (path, values.Select (p => p.Key + "=" + p.Value));
	}

	public static class Application
	{
		// Scenes, registered by the host by name as code that builds them.
		public static Dictionary<string, Action> levels = new Dictionary<string, Action> ();
		public static bool quit;

		public static RuntimePlatform platform => OperatingSystem.IsWindows () ? RuntimePlatform.WindowsPlayer
			: OperatingSystem.IsMacOS () ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

		/// <summary>
		/// Only a flag is set here, which Program's loop reads. Unity ends the player.
		/// </summary>
		public static void Quit () => quit = true;
		public static bool CanStreamedLevelBeLoaded (string name) => levels.ContainsKey (name);

		public static void LoadLevelAdditive (string name)
		{
			if (levels.TryGetValue (name, out Action build))
				build ();
			else
				Debug.Log ("Level '" + name + "' couldn't be loaded");
		}
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
	}

	public static class Time
	{
		public static float time;
	}

	public class WaitForEndOfFrame
	{
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class SerializeField : Attribute
	{
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute (float min, float max) { }
	}

	public class ExecuteInEditMode : Attribute
	{
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent (Type type) { }
	}

	// The engine's loop, which the host calls once a frame.
	public static class Engine
	{
		internal static List<GameObject> scene = new List<GameObject> ();
		internal static List<MonoBehaviour> fresh = new List<MonoBehaviour> ();
		static List<(IEnumerator routine, float at)> routines = new List<(IEnumerator, float)> ();

		public static bool Busy => routines.Count > 0 || DG.Tweening.DOTween.Playing;

		public static void Reset ()
		{
			scene.Clear ();
			fresh.Clear ();
			routines.Clear ();
			DG.Tweening.DOTween.tweens.Clear ();
			Time.time = 0;
			Application.quit = false;
		}

		public static void Frame (float dt = 1 / 60f)
		{
			Time.time += dt;
			while (fresh.Count > 0) {
				MonoBehaviour[] woken = fresh.ToArray ();
				fresh.Clear ();
				foreach (MonoBehaviour m in woken)
					Send (m, "Awake");
				foreach (MonoBehaviour m in woken)
					Send (m, "Start");
			}
			MonoBehaviour[] live = scene.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToArray ();
			foreach (MonoBehaviour m in live)
				Send (m, "Update");
			Camera cam = GameObject.FindGameObjectWithTag ("MainCamera")?.GetComponent<Camera> ();
			// OnMouseDown comes after Update here, while Unity sends mouse events before Update.
			if (Input.mouseDown && cam && Physics.Raycast (cam.ScreenPointToRay (Input.mousePosition), out RaycastHit hit, float.MaxValue, ~0))
				foreach (MonoBehaviour m in hit.transform.gameObject.components.OfType<MonoBehaviour> ().ToArray ())
					Send (m, "OnMouseDown");
			foreach (var r in routines.ToArray ())
				if (Time.time >= r.at) {
					routines.Remove (r);
					Step (r.routine);
				}
			DG.Tweening.DOTween.Step (dt);
			Input.mouseDown = Input.mouseUp = false;
			Input.keyUp = KeyCode.None;
		}

		static void Send (MonoBehaviour m, string message)
		{
			MethodInfo method = m.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m.gameObject && method != null)
				Run (() => method.Invoke (m, null));
		}

		/// <summary>
		/// Any yield other than WaitForSeconds, WaitForEndOfFrame included, resumes on the next
		/// frame here. Unity resumes WaitForEndOfFrame late in the same frame.
		/// </summary>
		internal static void Step (IEnumerator routine) => Run (() => {
			if (routine.MoveNext ())
				routines.Add ((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		});

		// A script's exception is written to the console and the frame goes on.
		internal static void Run (Action action)
		{
			try {
				action ();
			} catch (Exception e) {
				Console.WriteLine (e is TargetInvocationException ? e.InnerException : e);
			}
		}
	}
}
