// Stand-in for Unity's engine: the frame loop, which the host and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public int frame;
			public double wakeAt;
			public bool done;
		}

		/// <summary>
		/// Every step advances a fixed 1/60 s and calls FixedUpdate once, unlike Unity, where frame
		/// times vary and FixedUpdate runs on its own fixed timestep, zero or more times a frame.
		/// </summary>
		internal const double frameTime = 1.0 / 60.0;
		internal static List<GameObject> objects = new List<GameObject>();
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<Routine> routines = new List<Routine>();
		static List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static Dictionary<int, string> sceneNames = new Dictionary<int, string>();
		static Dictionary<int, Action> sceneBuilders = new Dictionary<int, Action>();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static int? levelToLoad;
		internal static double time, realtime;

		public static int frame { get; private set; }
		public static bool quitRequested { get; internal set; }
		// what the game's code threw: Unity logs it and goes on
		public static List<Exception> exceptions { get; } = new List<Exception>();
		public static IEnumerable<GameObject> sceneObjects { get { return objects.Where(o => !o.destroyed); } }

		// start afresh: no objects, time 0, no input
		public static void reset() {
			objects.Clear(); behaviours.Clear(); routines.Clear(); destroys.Clear();
			sceneNames.Clear(); sceneBuilders.Clear(); prefabs.Clear(); exceptions.Clear();
			levelToLoad = null; time = realtime = 0; frame = 0; quitRequested = false;
			Time.timeScale = 1f;
			Input.clear();
		}

		public static void registerScene(int index, string name, Action builder) {
			sceneNames[index] = name;
			sceneBuilders[index] = builder;
		}

		// takes the object and its children out of the scene: Resources.Load(path) returns it
		public static void registerPrefab(string path, GameObject prefab) {
			foreach (GameObject o in withChildren(prefab)) {
				o.inScene = false;
				objects.Remove(o);
				behaviours.RemoveAll(b => b.gameObject == o);
			}
			prefabs[path] = prefab;
		}

		internal static int sceneIndex(string name) {
			return sceneNames.First(s => s.Value == name).Key;
		}

		internal static string sceneName(int index) { return sceneNames[index]; }

		public static void loadScene(int index) {
			foreach (GameObject o in objects.ToList()) markDestroyed(o);
			behaviours.Clear(); routines.Clear(); destroys.Clear();
			Application.loadedLevel = index;
			sceneBuilders[index]();
		}

		// one frame of 1/60 s
		public static void step() {
			frame++;
			time += frameTime * Time.timeScale;
			realtime += frameTime;
			for (int i = 0; i < behaviours.Count; i++) {
				startOnce(behaviours[i]);
			}
			if (Time.timeScale > 0) {
				for (int i = 0; i < behaviours.Count; i++) {
					if (live(behaviours[i]) && behaviours[i].started) call(behaviours[i], "FixedUpdate");
				}
			}
			for (int i = 0; i < behaviours.Count; i++) {
				startOnce(behaviours[i]);
				if (live(behaviours[i])) call(behaviours[i], "Update");
			}
			int count = routines.Count;
			for (int i = 0; i < count; i++) {
				Routine r = routines[i];
				if (!r.done && r.frame < frame && time >= r.wakeAt - 1e-6) {
					r.done = !advance(r);
				}
			}
			routines.RemoveAll(r => r.done);
			Input.endFrame();
			foreach (KeyValuePair<Object, double> d in destroys.Where(d => d.Value <= time + 1e-6).ToList()) {
				destroys.Remove(d);
				destroyNow(d.Key);
			}
			if (levelToLoad.HasValue) {
				int index = levelToLoad.Value;
				levelToLoad = null;
				loadScene(index);
			}
		}

		// the engine's physics: each script on A gets B's collider, and the other way round
		public static bool trigger(GameObject a, GameObject b) {
			// This stub checks only that both objects are active and both colliders are present
			// and enabled; positions and rigidbodies play no part. In Unity, the physics step
			// raises OnTriggerEnter2D only for overlapping colliders with a Rigidbody2D on one of
			// them.
			Collider2D colliderA = a.GetComponent<Collider2D>(), colliderB = b.GetComponent<Collider2D>();
			if (!a.activeInHierarchy || !b.activeInHierarchy || colliderA == null || colliderB == null
				|| !colliderA.enabled || !colliderB.enabled) {
				return false;
			}
			foreach (MonoBehaviour script in a.GetComponents<MonoBehaviour>()) call(script, "OnTriggerEnter2D", colliderB);
			foreach (MonoBehaviour script in b.GetComponents<MonoBehaviour>()) call(script, "OnTriggerEnter2D", colliderA);
			return true;
		}

		static bool live(MonoBehaviour b) {
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		static void startOnce(MonoBehaviour b) {
			if (!b.started && live(b)) {
				b.started = true;
				call(b, "Start");
			}
		}

		internal static void awake(MonoBehaviour b) {
			if (b != null && !b.awoken && b.gameObject.inScene && b.gameObject.activeInHierarchy) {
				b.awoken = true;
				call(b, "Awake");
			}
		}

		// the game's methods are private: the most derived one is called, as Unity does
		static void call(MonoBehaviour b, string name, object arg = null) {
			Type type = b.GetType();
			if (!methods.TryGetValue(type, out Dictionary<string, MethodInfo> byName)) {
				methods[type] = byName = new Dictionary<string, MethodInfo>();
			}
			if (!byName.TryGetValue(name, out MethodInfo method)) {
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					method = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				}
				byName[name] = method;
			}
			if (method == null) return;
			try {
				method.Invoke(b, method.GetParameters().Length == 0 ? null : new object[] { arg });
			} catch (TargetInvocationException e) {
				report(e.InnerException);
			}
		}

		// what the game's code threw: logged, and the game goes on
		public static void report(Exception e) {
			exceptions.Add(e);
			Console.WriteLine("Exception: " + e);
		}

		internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator steps) {
			Routine r = new Routine { owner = owner, steps = steps };
			if (advance(r)) routines.Add(r);
			return new Coroutine();
		}

		// runs a coroutine up to its next yield; false once it has ended
		static bool advance(Routine r) {
			if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) return false;
			try {
				if (!r.steps.MoveNext()) return false;
			} catch (Exception e) {
				report(e);
				return false;
			}
			// Only WaitForSeconds delays a coroutine here. Any other yielded value resumes it on
			// the next frame, unlike Unity, where yielding a Coroutine waits for that coroutine to
			// end.
			WaitForSeconds wait = r.steps.Current as WaitForSeconds;
			r.frame = frame;
			r.wakeAt = time + (wait == null ? 0 : wait.seconds);
			return true;
		}

		internal static void attach(GameObject go, Component c) {
			c.gameObject = go;
			go.components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && go.inScene) behaviours.Add(b);
		}

		internal static void activeChanged(GameObject go) {
			foreach (GameObject o in withChildren(go)) {
				foreach (MonoBehaviour b in o.GetComponents<MonoBehaviour>()) awake(b);
			}
			foreach (Routine r in routines.Where(r => !r.owner.gameObject.activeInHierarchy)) r.done = true;
		}

		static IEnumerable<GameObject> withChildren(GameObject go) {
			yield return go;
			foreach (Transform child in go.transform.children.ToList()) {
				foreach (GameObject o in withChildren(child.gameObject)) yield return o;
			}
		}

		internal static GameObject instantiate(GameObject original, Vector3? position) {
			GameObject copy = copyObject(original, null);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position ?? original.transform.position;
			activeChanged(copy);
			return copy;
		}

		// a field-by-field copy of each component, with its children
		static GameObject copyObject(GameObject original, Transform parent) {
			GameObject copy = new GameObject(original.name);
			copy.tag = original.tag;
			copy.active = original.active;
			copy.transform.SetParent(parent);
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components.Where(c => !(c is Transform))) {
				Component cc = (Component)c.copy();
				cc.afterCopy();
				attach(copy, cc);
			}
			foreach (Transform child in original.transform.children) copyObject(child.gameObject, copy.transform);
			return copy;
		}

		internal static void destroyLater(Object obj, float delay) {
			if (!(obj is null)) destroys.Add(new KeyValuePair<Object, double>(obj, time + delay));
		}

		static void destroyNow(Object obj) {
			Component c = obj as Component;
			if (c != null) {
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			GameObject go = (GameObject)obj;
			if (go.destroyed) return;
			go.transform.SetParent(null);
			markDestroyed(go);
			foreach (Routine r in routines.Where(r => r.owner.destroyed)) r.done = true;
		}

		static void markDestroyed(GameObject go) {
			foreach (GameObject o in withChildren(go)) {
				o.destroyed = true;
				objects.Remove(o);
				foreach (Component c in o.components) c.destroyed = true;
			}
			behaviours.RemoveAll(b => b.destroyed);
		}
	}

	public sealed class Coroutine { }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
