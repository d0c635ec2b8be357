// A plain stand-in for the game engine's runtime, not an engine: it holds the objects of one scene,
// runs fixed frames with Awake, Start, Update and coroutines, and prints what a player would see
// change instead of drawing it. The host example registers the scenes and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		public static TextWriter Out = Console.Out;
		/// <summary>A builder for each scene index, registered by the host.</summary>
		public static readonly Dictionary<int, (string name, Action build)> Scenes = new Dictionary<int, (string, Action)> ();
		/// <summary>The virtual axes that Input.GetAxis reads; the host holds them.</summary>
		public static readonly Dictionary<string, float> Axes = new Dictionary<string, float> ();
		public static bool QuitRequested;

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<GameObject> doomed = new List<GameObject> ();
		internal static readonly List<Routine> routines = new List<Routine> ();
		internal static HashSet<KeyCode> pressed = new HashSet<KeyCode> (), down = new HashSet<KeyCode> (), up = new HashSet<KeyCode> ();
		internal static int? nextLevel;
		/// <summary>Scaled time since the start, which WaitForSeconds counts.</summary>
		internal static double time;
		internal static int frame;
		static bool building;

		public static void Print (string line)
		{
			if (!building)
				Out.WriteLine (line);
		}

		/// <summary>The key is down in the next frame only.</summary>
		public static void Press (KeyCode key) => pressed.Add (key);

		/// <summary>Removes every object of the current scene and builds scene index; Awake runs once the
		/// builder has set the fields.</summary>
		public static void Load (int index)
		{
			routines.Clear ();
			objects.Clear ();
			doomed.Clear ();
			nextLevel = null;
			var scene = Scenes [index];
			Print ($"scene {index} ({scene.name}) loaded");
			building = true;
			try {
				scene.build ();
			} finally {
				building = false;
			}
			foreach (var behaviour in Behaviours ())
				if (behaviour.gameObject.activeInHierarchy)
					behaviour.Wake ();
		}

		public static void Frame ()
		{
			frame++;
			Time.deltaTime = FrameTime * Time.timeScale;
			time += Time.deltaTime;
			(up, down, pressed) = (down, pressed, new HashSet<KeyCode> ());
			foreach (var behaviour in Behaviours ()) {
				if (!behaviour.gameObject.activeInHierarchy)
					continue;
				behaviour.Wake ();
				if (!behaviour.started) {
					behaviour.started = true;
					if (behaviour.Call ("Start") is IEnumerator routine)
						behaviour.StartCoroutine (routine);
				}
				behaviour.Call ("Update");
			}
			Resume (r => r.frame < frame && !(r.wait is WaitForEndOfFrame)
				&& (!(r.wait is WaitForSeconds w) || time >= r.started + w.seconds - 1e-4));
			Resume (r => r.wait is WaitForEndOfFrame);
			foreach (var obj in doomed.ToList ())
				Remove (obj);
			doomed.Clear ();
			if (nextLevel is int level)
				Load (level);
		}

		static List<MonoBehaviour> Behaviours () =>
			objects.SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();

		static void Resume (Func<Routine, bool> due)
		{
			foreach (var routine in routines.ToList ())
				if (!routine.done && due (routine))
					routine.Step ();
			routines.RemoveAll (r => r.done);
		}

		static void Remove (GameObject obj)
		{
			obj.transform.parent = null;
			foreach (var child in obj.transform.children.ToList ())
				Remove (child.gameObject);
			objects.Remove (obj);
			routines.RemoveAll (r => r.owner.gameObject == obj);
		}
	}

	/// <summary>A running coroutine: what it waits for and since when.</summary>
	class Routine
	{
		public MonoBehaviour owner;
		public string name;
		public IEnumerator body;
		public object wait;
		public double started;
		public int frame;
		public bool done;

		public void Step ()
		{
			done = !body.MoveNext ();
			wait = done ? null : body.Current;
			started = Engine.time;
			frame = Engine.frame;
		}
	}
}
