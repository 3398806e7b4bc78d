// Stand-in for Unity's player loop (UnityEngine): Time, Screen, Application, Input, and the Engine class that the
// host and the tests drive (not Unity API): scenes, frames, lifetime messages, triggers and injected input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Every frame lasts exactly FrameTime (1/30 s) times timeScale here, unlike Unity, whose
		/// deltaTime is the measured time since the last frame. So at timeScale 0.5 each frame adds
		/// 1/60 s to Time.time.
		/// </summary>
		public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
		public static float timeScale { get; set; } = 1;
		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen stays 1080 by 1920 until Engine.SetScreen changes it, unlike Unity, where
		/// these report the real window or display size.
		/// </summary>
		public static int width { get; internal set; } = 1080;
		public static int height { get; internal set; } = 1920;
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static void LoadLevel (string name) { Engine.pendingScene = name; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow
	}

	public static class Input
	{
		internal static Touch[] current = new Touch[0];
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		public static Touch[] touches { get { return (Touch[])current.Clone (); } }
		public static int touchCount { get { return current.Length; } }
		public static bool GetKeyDown (KeyCode key) { return keys.Contains (key); }
	}

	public class GUIControl
	{
		public string Kind, Text;
		public Rect Rect;
		public override string ToString () { return string.Format ("{0} \"{1}\" {2}", Kind, Text, Rect); }
	}

	public static class Engine
	{
		public const float FrameTime = 1f / 30f;
		public static readonly List<Exception> Errors = new List<Exception> ();
		public static bool QuitRequested { get; set; }
		public static IReadOnlyList<GUIControl> Controls { get { return GUI.lastFrame; } }

		internal static readonly List<GameObject> Objects = new List<GameObject> ();
		internal static string pendingScene;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static readonly List<Action> nextFrame = new List<Action> ();
		static readonly Queue<Touch[]> touchFrames = new Queue<Touch[]> ();
		static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode> ();
		static readonly List<(Object obj, float time)> toDestroy = new List<(Object, float)> ();
		static readonly List<MonoBehaviour> awakeQueue = new List<MonoBehaviour> ();
		static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)> ();
		static int holdAwake;

		// A fresh engine: no objects, time 0, empty in-memory PlayerPrefs, seed 0. Registered scenes stay.
		public static void Reset ()
		{
			foreach (GameObject g in Objects) {
				g.destroyed = true;
				foreach (Component c in g.components)
					c.destroyed = true;
			}
			Objects.Clear ();
			nextFrame.Clear ();
			touchFrames.Clear ();
			pendingKeys.Clear ();
			toDestroy.Clear ();
			awakeQueue.Clear ();
			overlaps.Clear ();
			Errors.Clear ();
			holdAwake = 0;
			pendingScene = null;
			QuitRequested = false;
			Time.time = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			Input.current = new Touch[0];
			Input.keys.Clear ();
			GUI.Reset ();
			PlayerPrefs.Reset (null);
			Resources.cache.Clear ();
			Random.InitState (0);
			Application.loadedLevelName = "";
		}

		public static void SetScreen (int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		public static void RegisterScene (string name, Action build) { scenes [name] = build; }

		// Objects not kept by DontDestroyOnLoad go, the scene's builder runs, then Awake/OnEnable for what it made.
		public static void LoadScene (string name)
		{
			foreach (GameObject g in Objects.Where (g => g.transform.parent == null && !g.keptOnLoad).ToList ())
				DestroyNow (g);
			overlaps.Clear ();
			Application.loadedLevelName = name;
			holdAwake++;
			try {
				scenes [name] ();
			} finally {
				holdAwake--;
			}
			FlushAwake ();
		}

		public static void NextFrame (Action action) { nextFrame.Add (action); }

		public static void RunFrames (int count)
		{
			for (int i = 0; i < count && !QuitRequested; i++)
				RunFrame ();
		}

		public static void RunFrame ()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			Input.current = touchFrames.Count > 0 ? touchFrames.Dequeue () : new Touch[0];
			Input.keys = new HashSet<KeyCode> (pendingKeys);
			pendingKeys.Clear ();
			GUI.BeginFrame ();

			var actions = nextFrame.ToList ();
			nextFrame.Clear ();
			foreach (Action a in actions)
				Guard (a);

			StepTriggers ();
			foreach (MonoBehaviour mb in Running ().Where (mb => !mb.started)) {
				mb.started = true;
				Send (mb, "Start");
			}
			foreach (MonoBehaviour mb in Running ())
				Send (mb, "Update");
			foreach (MonoBehaviour mb in Running ())
				foreach (Coroutine co in mb.coroutines.ToList ()) {
					if (co.frame < Time.frameCount && Time.time >= co.resumeTime)
						Step (co);
					if (co.done)
						mb.coroutines.Remove (co);
				}
			foreach (MonoBehaviour mb in Running ())
				Send (mb, "LateUpdate");
			// OnGUI is sent once per frame here, unlike Unity, which calls it several times a
			// frame, once for each GUI event such as layout and repaint.
			foreach (MonoBehaviour mb in Running ())
				Send (mb, "OnGUI");
			GUI.EndFrame ();

			foreach (var d in toDestroy.Where (d => d.time <= Time.time).ToList ()) {
				toDestroy.Remove (d);
				DestroyNow (d.obj);
			}
			if (pendingScene != null) {
				string name = pendingScene;
				pendingScene = null;
				LoadScene (name);
			}
		}

		// Input for the coming frames, as the touchscreen and keyboard would give it.
		public static void Click (int index) { GUI.pendingClick = Controls [index].Rect.center; }
		public static void Slide (int index, float value) { GUI.pendingSlides.Add ((Controls [index].Rect.center, value)); }
		public static void Key (KeyCode key) { pendingKeys.Add (key); }
		public static void Touch (params Touch[] frame) { touchFrames.Enqueue (frame); }

		// A one-finger drag of a third of the screen: began, moved, ended, over three frames.
		public static void Swipe (string direction)
		{
			Vector2 start = new Vector2 (Screen.width / 2f, Screen.height / 2f);
			float d = Screen.width / 3f;
			Vector2 delta = direction == "left" ? new Vector2 (-d, 0) : direction == "right" ? new Vector2 (d, 0)
				: direction == "up" ? new Vector2 (0, d) : direction == "down" ? new Vector2 (0, -d) : throw new ArgumentException (direction);
			Touch (new Touch { position = start, phase = TouchPhase.Began });
			Touch (new Touch { position = start + delta, deltaPosition = delta, phase = TouchPhase.Moved });
			Touch (new Touch { position = start + delta, phase = TouchPhase.Ended });
		}

		public static IEnumerable<GUIText> ActiveGUITexts ()
		{
			return Objects.Where (g => g.activeInHierarchy).SelectMany (g => g.GetComponents<GUIText> ()).Where (t => t.enabled);
		}

		static List<MonoBehaviour> Running ()
		{
			return Objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<MonoBehaviour> ())
				.Where (mb => !mb.destroyed && mb.enabled && mb.awoken).ToList ();
		}

		static void Guard (Action a)
		{
			try {
				a ();
			} catch (Exception e) {
				if (e is TargetInvocationException && e.InnerException != null)
					e = e.InnerException;
				Errors.Add (e);
				Debug.LogError (e);
			}
		}

		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo> ();

		static MethodInfo Message (Type type, string name)
		{
			if (!messages.TryGetValue ((type, name), out MethodInfo m)) {
				for (Type t = type; m == null && t != typeof (MonoBehaviour); t = t.BaseType)
					m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (x => x.Name == name && x.GetParameters ().Length <= 1);
				messages [(type, name)] = m;
			}
			return m;
		}

		// Calls a message method found by name, whatever its access; an exception is logged, as Unity does.
		internal static void Send (MonoBehaviour mb, string name, object arg = null)
		{
			// Any instance method with the message's name and at most one parameter is taken,
			// searching from the concrete type towards MonoBehaviour. Unity instead checks the
			// message's signature. A one-parameter method gets arg, or null if none was given.
			MethodInfo m = Message (mb.GetType (), name);
			if (m == null || mb.destroyed)
				return;
			object[] args = m.GetParameters ().Length == 1 ? new[] { arg } : null;
			Guard (() => {
				object result = m.Invoke (mb, args);
				if (result is IEnumerator routine)
					mb.StartCoroutine (routine);
			});
		}

		internal static void Step (Coroutine co)
		{
			Guard (() => {
				while (co.stack.Count > 0) {
					IEnumerator it = co.stack.Peek ();
					if (!it.MoveNext ()) {
						co.stack.Pop ();
						continue;
					}
					if (it.Current is IEnumerator nested) {
						co.stack.Push (nested);
						continue;
					}
					co.resumeTime = it.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
					co.frame = Time.frameCount;
					return;
				}
				co.done = true;
			});
			if (co.stack.Count == 0)
				co.done = true;
		}

		internal static Dictionary<GameObject, bool> ActiveStates (GameObject root)
		{
			var states = new Dictionary<GameObject, bool> ();
			void Walk (GameObject g)
			{
				states [g] = g.activeInHierarchy;
				foreach (Transform c in g.transform.children)
					Walk (c.gameObject);
			}
			Walk (root);
			return states;
		}

		// Awake (first time) and OnEnable for what became active, OnDisable for what stopped being active.
		internal static void ActivationChanged (Dictionary<GameObject, bool> before)
		{
			foreach (var pair in before) {
				GameObject g = pair.Key;
				bool now = g.activeInHierarchy;
				if (now == pair.Value || g.destroyed)
					continue;
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour> ().ToList ()) {
					if (now) {
						Wake (mb);
					} else if (mb.awoken) {
						mb.coroutines.Clear ();
						if (mb.enabled)
							Send (mb, "OnDisable");
					}
				}
			}
		}

		static void Wake (MonoBehaviour mb)
		{
			if (holdAwake > 0) {
				awakeQueue.Add (mb);
				return;
			}
			if (mb.destroyed || !mb.gameObject.activeInHierarchy)
				return;
			if (!mb.awoken) {
				mb.awoken = true;
				Send (mb, "Awake");
			}
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
				Send (mb, "OnEnable");
		}

		static void FlushAwake ()
		{
			while (holdAwake == 0 && awakeQueue.Count > 0) {
				MonoBehaviour mb = awakeQueue [0];
				awakeQueue.RemoveAt (0);
				if (!mb.awoken)
					Wake (mb);
			}
		}

		internal static void ComponentAdded (Component c)
		{
			if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy)
				Wake (mb);
		}

		internal static Object Clone (Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object> ();
			var made = new List<Component> ();
			GameObject Copy (GameObject g, Transform parent)
			{
				var copy = new GameObject (g.name);
				copy.activeSelfValue = g.activeSelfValue;
				copy.layer = g.layer;
				map [g] = copy;
				map [g.transform] = copy.transform;
				if (parent != null)
					copy.transform.SetParent (parent, false);
				copy.transform.localPosition = g.transform.localPosition;
				copy.transform.localRotation = g.transform.localRotation;
				copy.transform.localScale = g.transform.localScale;
				foreach (Component c in g.components.Where (c => !(c is Transform) && !c.destroyed)) {
					Component cc = c.CloneTo (copy);
					if (cc is MonoBehaviour mb)
						mb.CloneState ();
					copy.components.Add (cc);
					map [c] = cc;
					made.Add (cc);
				}
				foreach (Transform child in g.transform.children.ToList ())
					Copy (child.gameObject, copy.transform);
				return copy;
			}
			holdAwake++;
			GameObject root;
			try {
				root = Copy (source, null);
				root.name = source.name + "(Clone)";
				root.transform.position = source.transform.position;
				root.transform.rotation = source.transform.rotation;
				foreach (Component c in made)
					Remap (c, map);
				foreach (MonoBehaviour mb in made.OfType<MonoBehaviour> ())
					if (mb.gameObject.activeInHierarchy)
						awakeQueue.Add (mb);
			} finally {
				holdAwake--;
			}
			FlushAwake ();
			return map [original];
		}

		// References inside the copied hierarchy point at the copies, as Unity's Instantiate does.
		static void Remap (Component c, Dictionary<Object, Object> map)
		{
			// Only fields holding an Object or an Object array are pointed at the copies. Unlike
			// Unity's Instantiate, references held inside lists are left pointing at the original
			// hierarchy.
			for (Type t = c.GetType (); t != typeof (Component) && t != typeof (Behaviour) && t != typeof (MonoBehaviour); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue (c);
					if (value is Object o && map.TryGetValue (o, out Object mapped))
						f.SetValue (c, mapped);
					else if (value is Object[] array && array.Any (e => e is not null && map.ContainsKey (e))) {
						var copy = (Object[])array.Clone ();
						for (int i = 0; i < copy.Length; i++)
							if (copy [i] is not null && map.TryGetValue (copy [i], out Object m))
								copy [i] = m;
						f.SetValue (c, copy);
					}
				}
			}
		}

		internal static void Destroy (Object obj, float delay)
		{
			if (obj is not null && !obj.destroyed)
				toDestroy.Add ((obj, Time.time + delay));
		}

		static void DestroyNow (Object obj)
		{
			if (obj is null || obj.destroyed)
				return;
			if (obj is GameObject g) {
				foreach (Transform child in g.transform.children.ToList ())
					DestroyNow (child.gameObject);
				foreach (Component c in g.components.Where (c => !(c is Transform)).ToList ())
					DestroyNow (c);
				g.transform.SetParent (null, false);
				g.destroyed = g.transform.destroyed = true;
				Objects.Remove (g);
			} else if (obj is Component c) {
				// Destroying a Transform here destroys its whole GameObject, unlike Unity, which
				// refuses to destroy a Transform and logs an error.
				if (c is Transform) {
					DestroyNow (c.gameObject);
					return;
				}
				if (c is MonoBehaviour mb && mb.awoken) {
					if (mb.enabled && c.gameObject.activeInHierarchy)
						Send (mb, "OnDisable");
					Send (mb, "OnDestroy");
					mb.coroutines.Clear ();
				}
				c.destroyed = true;
				c.gameObject.components.Remove (c);
			} else {
				obj.destroyed = true;
			}
		}

		// OnTriggerEnter/Exit for active colliders that start or stop overlapping, where one is a trigger, one
		// object has a Rigidbody and their layers meet; both objects get the message. No physics runs while time stands.
		static void StepTriggers ()
		{
			if (Time.timeScale == 0)
				return;
			// Overlap is tested on axis-aligned bounds, not on the colliders' shapes as Unity's
			// physics does. It is checked once per frame rather than once per physics step, and no
			// OnTriggerStay is ever sent.
			var colliders = Objects.Where (g => g.activeInHierarchy).SelectMany (g => g.GetComponents<Collider> ()).Where (c => c.enabled).ToList ();
			var now = new HashSet<(Collider, Collider)> ();
			foreach (Collider a in colliders.Where (c => c.attachedRigidbody != null))
				foreach (Collider b in colliders) {
					if (a == b || a.attachedRigidbody == b.attachedRigidbody || !(a.isTrigger || b.isTrigger)
						|| Physics.GetIgnoreLayerCollision (a.gameObject.layer, b.gameObject.layer))
						continue;
					var pair = a.id < b.id ? (a, b) : (b, a);
					if (!now.Contains (pair) && a.bounds.Intersects (b.bounds))
						now.Add (pair);
				}
			var previous = overlaps;
			overlaps = now;
			foreach (var pair in now.Where (p => !previous.Contains (p)))
				Notify (pair, "OnTriggerEnter");
			foreach (var pair in previous.Where (p => !now.Contains (p) && !p.Item1.destroyed && !p.Item2.destroyed))
				Notify (pair, "OnTriggerExit");
		}

		static void Notify ((Collider a, Collider b) pair, string message)
		{
			void To (Collider self, Collider other)
			{
				var targets = new List<GameObject> { self.gameObject };
				if (self.attachedRigidbody != null && self.attachedRigidbody.gameObject != self.gameObject)
					targets.Add (self.attachedRigidbody.gameObject);
				foreach (GameObject g in targets)
					foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour> ().Where (m => m.awoken).ToList ())
						Send (mb, message, other);
			}
			To (pair.a, pair.b);
			To (pair.b, pair.a);
		}

		internal static IEnumerable<Collider> ActiveColliders ()
		{
			return Objects.Where (g => g.activeInHierarchy).SelectMany (g => g.GetComponents<Collider> ()).Where (c => c.enabled);
		}
	}
}
