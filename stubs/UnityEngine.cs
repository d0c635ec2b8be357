// A plain stand-in for the game engine's scripting API: only the members that the scripts in src/
// and the host example call. Nothing is drawn, played or simulated; what a player would see change
// is printed through Engine.Print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Object.Destroy only takes a GameObject here and adds it to a list that the frame loop
	/// empties; Unity's also takes a component or asset.
	/// </summary>
	public class Object
	{
		public string name;

		/// <summary>The object leaves its parent and its scene at the end of the frame.</summary>
		public static void Destroy (GameObject obj) => Engine.doomed.Add (obj);
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value)
		{
			if (value != activeSelf) {
				activeSelf = value;
				Engine.Print ($"{name} {(value ? "shown" : "hidden")}");
			}
		}

		public bool CompareTag (string tag) => this.tag == tag;

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public T AddComponent<T> () where T : Component => (T)AddComponent (typeof (T));

		public Component AddComponent (Type type)
		{
			var component = (Component)Activator.CreateInstance (type);
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		/// <summary>The first active object of that name in the scene.</summary>
		public static GameObject Find (string name) => Engine.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);

		public void SendMessage (string methodName, SendMessageOptions options) => SendMessage (methodName, null, options);

		/// <summary>Calls the method of that name, of any access, on each behaviour of this object.</summary>
		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var behaviour in components.OfType<MonoBehaviour> ().ToList ()) {
				var method = behaviour.GetType ().GetMethods (MonoBehaviour.AnyAccess)
					.FirstOrDefault (m => m.Name == methodName && m.GetParameters ().Length == (value == null ? 0 : 1));
				if (method == null)
					continue;
				var type = value == null ? null : method.GetParameters () [0].ParameterType;
				method.Invoke (behaviour, value == null ? null : new [] { type.IsInstanceOfType (value) ? value : Convert.ChangeType (value, type) });
				received = true;
			}
			// A missing receiver only prints a line here, where Unity logs an error.
			if (!received && options == SendMessageOptions.RequireReceiver)
				Engine.Print ($"{name} has no receiver for {methodName}");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public T GetComponent<T> () => gameObject.GetComponent<T> ();

		public void SendMessage (string methodName, SendMessageOptions options) => gameObject.SendMessage (methodName, options);

		public void SendMessage (string methodName, object value, SendMessageOptions options) => gameObject.SendMessage (methodName, value, options);
	}

	/// <summary>Positions are kept; the stand-in turns nothing, so forward is always +z.</summary>
	public class Transform : Component, IEnumerable
	{
		/// <summary>
		/// The position is a plain field here, not combined with the parent's, unlike Unity, where
		/// moving a parent moves its children's world positions.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation;
		internal readonly List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Transform parent {
			get => parentTransform;
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}

		public Vector3 forward => new Vector3 (0, 0, 1);

		public int childCount => children.Count;

		public void Translate (Vector3 translation) => position = position + translation;

		/// <summary>
		/// The relativeTo argument is ignored in this stub; Unity moves along the object's own axes
		/// for Space.Self and along the world axes for Space.World.
		/// </summary>
		public void Translate (Vector3 translation, Space relativeTo) => Translate (translation);

		public IEnumerator GetEnumerator () => children.ToList ().GetEnumerator ();
	}

	public class MonoBehaviour : Component
	{
		internal const BindingFlags AnyAccess = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal bool awake, started;

		internal object Call (string method) => GetType ().GetMethod (method, AnyAccess, null, Type.EmptyTypes, null)?.Invoke (this, null);

		internal void Wake ()
		{
			if (!awake) {
				awake = true;
				Call ("Awake");
			}
		}

		public void StartCoroutine (IEnumerator routine) => StartCoroutine (routine, null);

		public void StartCoroutine (string methodName) => StartCoroutine ((IEnumerator)Call (methodName), methodName);

		public void StartCoroutine (string methodName, object value) => StartCoroutine ((IEnumerator)GetType ().GetMethod (methodName, AnyAccess).Invoke (this, new [] { value }), methodName);

		void StartCoroutine (IEnumerator body, string name)
		{
			var routine = new Routine { owner = this, name = name, body = body };
			Engine.routines.Add (routine);
			routine.Step ();
		}

		public void StopCoroutine (string methodName)
		{
			foreach (var routine in Engine.routines.Where (r => r.owner == this && r.name == methodName))
				routine.done = true;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator - (Vector3 v) => new Vector3 (-v.x, -v.y, -v.z);

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator * (Vector3 v, float f) => new Vector3 (v.x * f, v.y * f, v.z * f);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
	}

	public static class Time
	{
		/// <summary>The frame's time: Engine.FrameTime times timeScale.</summary>
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public enum Space
	{
		World,
		Self
	}

	public enum KeyCode
	{
		None,
		Escape
	}

	public static class Input
	{
		public static bool GetKeyDown (KeyCode key) => Engine.down.Contains (key);

		public static bool GetKeyUp (KeyCode key) => Engine.up.Contains (key);

		/// <summary>
		/// An axis that was never set reads 0 here, while Unity throws an ArgumentException for an
		/// axis that is not set up.
		/// </summary>
		public static float GetAxis (string axisName) => Engine.Axes.TryGetValue (axisName, out var value) ? value : 0f;
	}

	public static class Mathf
	{
		public static int Clamp (int value, int min, int max) => Math.Clamp (value, min, max);

		/// <summary>
		/// Math.Clamp throws when min is greater than max, unlike Unity's Mathf.Clamp, which does
		/// not throw.
		/// </summary>
		public static float Clamp (float value, float min, float max) => Math.Clamp (value, min, max);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();

		/// <summary>
		/// NextDouble never reaches 1, so max itself never comes back here, while Unity's float
		/// Range can return max.
		/// </summary>
		public static float Range (float min, float max) => min + (float)random.NextDouble () * (max - min);
	}

	/// <summary>Saved settings, kept as key=value lines in the file that SNIPER_PREFS names
	/// (playerprefs.txt in the working folder when it is not set).</summary>
	public static class PlayerPrefs
	{
		static string Path => Environment.GetEnvironmentVariable ("SNIPER_PREFS") ?? "playerprefs.txt";

		static Dictionary<string, int> Read () => File.Exists (Path)
			? File.ReadAllLines (Path).Select (l => l.Split ('=')).ToDictionary (p => p [0], p => int.Parse (p [1]))
			: new Dictionary<string, int> ();

		public static int GetInt (string key) => Read ().TryGetValue (key, out var value) ? value : 0;

		/// <summary>
		/// Each SetInt writes the whole file at once and prints a line, where Unity keeps the value
		/// in memory until the prefs are saved.
		/// </summary>
		public static void SetInt (string key, int value)
		{
			var all = Read ();
			all [key] = value;
			File.WriteAllLines (Path, all.Select (p => $"{p.Key}={p.Value}"));
			Engine.Print ($"saved {key} = {value}");
		}
	}

	public static class Application
	{
		/// <summary>The scene changes at the end of the frame.</summary>
		public static void LoadLevel (int index) => Engine.nextLevel = index;

		public static void OpenURL (string url) => Engine.Print ($"open {url}");

		public static void Quit ()
		{
			Engine.QuitRequested = true;
			Engine.Print ("quit");
		}
	}

	public static class Debug
	{
		public static void Log (object message) => Engine.Print ($"log: {message}");
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	public class WaitForEndOfFrame
	{
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class Collider : Component
	{
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public void PlayOneShot (AudioClip clip) => Engine.Print ($"{gameObject.name} plays {clip.name}");
	}

	public static class AudioListener
	{
		static float level = 1f;

		public static float volume {
			get => level;
			set {
				if (value != level)
					Engine.Print ($"volume {level = value}");
			}
		}
	}
}
