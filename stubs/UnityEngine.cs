// Stand-in for the Unity engine, which these machines lack: only the members the scripts call, plus
// Clock.Advance, which moves game time on as the engine's frames would. Nothing is rendered.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		/// <summary>
		/// Unlike Unity, this copies only the source object's own components and not its children,
		/// and it ignores the rotation argument.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component
		{
			GameObject source = original.gameObject;
			GameObject copy = new GameObject (source.name + "(Clone)");
			foreach (Component c in source.components.Skip (1)) {
				copy.Add ((Component)c.MemberwiseClone ());
			}
			copy.SetActive (source.activeSelf);
			copy.transform.position = position;
			return (T)copy.components[source.components.IndexOf (original)];
		}

		public static void Destroy(GameObject obj, float t = 0f)
		{
			if (t > 0f) {
				Clock.Schedule (null, null, t, 0f, () => Destroy (obj));
				return;
			}
			// With no delay, the object goes at once, while Unity waits until the end of the
			// frame; unlike Unity, its children are not destroyed.
			foreach (Component c in obj.components) {
				c.destroyed = true;
				if (c is MonoBehaviour m) {
					m.Call ("OnDestroy");
					Clock.Drop (x => x.owner == m);
				}
			}
			obj.destroyed = true;
			obj.components.Clear ();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		public bool activeSelf { get; private set; } = true;
		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject(string name = "GameObject") { this.name = name; Add (new Transform ()); }

		/// <summary>
		/// This only sets the flag, while Unity also calls OnEnable or OnDisable on the object's
		/// scripts.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }
		public T GetComponent<T>() where T : Component { return components.OfType<T> ().FirstOrDefault (); }
		public T AddComponent<T>() where T : Component, new() { return (T)Add (new T ()); }

		internal Component Add(Component c)
		{
			c.gameObject = this;
			components.Add (c);
			if (c is MonoBehaviour m) {
				m.Call ("Awake");
				Clock.Schedule (null, null, 0f, 0f, () => { if (!m.destroyed) m.Call ("Start"); });
			}
			return c;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T> (); }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		Vector3 localPosition;
		readonly List<Transform> children = new List<Transform> ();

		public Transform GetChild(int index) { return children[index]; }

		public Vector3 position {
			// Offsets are simply added, while Unity also applies the parent's rotation and scale.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		// Keeps the world position, as the engine does.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				parentTransform?.children.Remove (this);
				parentTransform = value;
				parentTransform?.children.Add (this);
				position = p;
			}
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here, while Unity calls OnEnable or OnDisable when a MonoBehaviour's flag
		/// changes.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { InvokeRepeating (methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Clock.Schedule (this, methodName, time, repeatRate, () => Call (methodName)); }
		public void CancelInvoke() { Clock.Drop (x => x.owner == this && x.name != null); }
		public void CancelInvoke(string methodName) { Clock.Drop (x => x.owner == this && x.name == methodName); }
		public void StopAllCoroutines() { Clock.Drop (x => x.owner == this && x.name == null); }

		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext ()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				Clock.Schedule (this, null, wait != null ? wait.seconds : 0f, 0f, () => StartCoroutine (routine));
			}
		}

		internal void Call(string methodName)
		{
			MethodInfo method = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) {
				method.Invoke (this, null);
			}
		}
	}

	/// <summary>The stand-in's game clock: runs what falls due, in time order, each at its own time.</summary>
	public static class Clock
	{
		internal class Timer { public MonoBehaviour owner; public string name; public double at; public float rate; public long order; public System.Action run; }

		static readonly List<Timer> timers = new List<Timer> ();
		static double now;
		static long count;

		internal static void Schedule(MonoBehaviour owner, string name, float delay, float rate, System.Action run)
		{
			timers.Add (new Timer { owner = owner, name = name, at = now + delay, rate = rate, order = count++, run = run });
		}

		internal static void Drop(System.Predicate<Timer> match) { timers.RemoveAll (match); }

		public static void Advance(float seconds)
		{
			double end = now + seconds;
			Timer next;
			while ((next = timers.Where (x => x.at <= end).OrderBy (x => x.at).ThenBy (x => x.order).FirstOrDefault ()) != null) {
				now = next.at;
				timers.Remove (next);
				if (next.rate > 0f) {
					Schedule (next.owner, next.name, next.rate, next.rate, next.run);
				}
				next.run ();
			}
			now = end;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Quaternion
	{
		public static Quaternion identity;
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public class Material : Object { }

	public class Renderer : Component
	{
		public Material material;
	}

	public class Animator : Behaviour { }

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();
		public static int Range(int min, int max) { return random.Next (min, max); }
	}

	/// <summary>Kept in memory only.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue (key, out object v) ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue (key, out object v) ? (float)v : defaultValue; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void DeleteAll() { values.Clear (); }
	}
}

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Color color;
	}

	public class Text : MonoBehaviour
	{
		public Color color;
	}

	public class Button : MonoBehaviour
	{
		public bool interactable = true;
	}
}
