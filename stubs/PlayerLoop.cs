// Stand-in for the Unity engine's player loop and scene loading (the host's side): frames of
// 0.02 s that wake, start and update the scripts, run coroutines and Invokes, a little physics
// (gravity, forces, trigger boxes) and the scenes that the host registers by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		private const float Gravity = -9.81f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
		private static readonly List<(GameObject obj, double due)> toDestroy = new List<(GameObject, double)>();
		private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		private static string sceneToLoad;
		internal static double time;
		private static long frame;

		public static void RegisterScene(string name, Action build) => sceneBuilders[name] = build;

		internal static void LoadScene(string name) => sceneToLoad = name;

		// A prefab lives outside the scene: it is only copied by Instantiate.
		public static GameObject Prefab(GameObject obj)
		{
			objects.Remove(obj);
			return obj;
		}

		// Destroys every object, for the next scene or test.
		public static void Reset()
		{
			foreach (var obj in objects.ToList()) Remove(obj);
			coroutines.Clear();
			invokes.Clear();
			toDestroy.Clear();
			touching.Clear();
			sceneToLoad = null;
		}

		// The components of type T on active objects, for the host to read and drive.
		public static List<T> Find<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

		public static void Frame()
		{
			if (sceneToLoad != null)
			{
				string name = sceneToLoad;
				Reset();
				sceneBuilders[name]();
			}
			frame++;
			// Awake runs at the start of the next Frame after an object is made, unlike Unity,
			// which calls it when the component is added to an active object.
			foreach (var b in Scripts(false).Where(b => !b.awoken).ToList())
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			foreach (var b in Scripts(true).Where(b => !b.started).ToList())
			{
				b.started = true;
				Call(b, "Start");
			}
			// FixedUpdate runs exactly once per frame here, unlike Unity, where it can run zero or
			// several times per frame.
			Each("FixedUpdate");
			Physics();
			Each("Update");
			foreach (var i in invokes.Where(i => i.due <= time + 1e-6).ToList())
			{
				invokes.Remove(i);
				if (i.target != null) Call(i.target, i.method);
			}
			foreach (var c in coroutines.ToList())
			{
				if (c.done || !Alive(c.owner)) { c.done = true; continue; }
				if (frame >= c.resumeFrame && time + 1e-6 >= c.resumeAt && (c.waitingFor == null || c.waitingFor.done)) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
			Each("LateUpdate");
			foreach (var d in toDestroy.Where(d => d.due <= time + 1e-6).ToList())
			{
				toDestroy.Remove(d);
				Remove(d.obj);
			}
			time += FrameTime;
		}

		private static bool Alive(MonoBehaviour b) => b != null && b.gameObject.activeInHierarchy;

		private static IEnumerable<MonoBehaviour> Scripts(bool enabledOnly) =>
			Find<MonoBehaviour>().Where(b => !enabledOnly || b.enabled);

		private static void Each(string method)
		{
			foreach (var b in Scripts(true).Where(b => b.started).ToList())
				if (Alive(b)) Call(b, method);
		}

		// Lifecycle methods are usually private, so they are looked up through the base classes too.
		private static void Call(MonoBehaviour target, string name, params object[] args)
		{
			var key = (target.GetType(), name);
			if (!methods.TryGetValue(key, out var method))
			{
				var types = args.Select(a => typeof(Collider)).ToArray();
				for (var t = target.GetType(); method == null && t != null; t = t.BaseType)
					method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
				methods[key] = method;
			}
			method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		private static void Physics()
		{
			var bodies = Find<Rigidbody>();
			foreach (var r in bodies.Where(r => !r.isKinematic))
			{
				r.velocity += (Vector3.up * Gravity + r.force * (1f / r.mass)) * FrameTime;
				r.transform.position += r.velocity * FrameTime;
			}
			foreach (var r in bodies) r.force = Vector3.zero;
			var triggers = Find<BoxCollider>().Where(c => c.isTrigger).ToList();
			foreach (var box in bodies.Select(r => r.GetComponent<BoxCollider>()).Where(c => c != null))
				foreach (var trigger in triggers.Where(t => t.gameObject != box.gameObject))
				{
					bool overlap = Overlap(box, trigger);
					// Only OnTriggerEnter is sent; Unity also sends OnTriggerStay and
					// OnTriggerExit.
					if (overlap && touching.Add((box, trigger)))
					{
						foreach (var b in box.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(b, "OnTriggerEnter", trigger);
						foreach (var b in trigger.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(b, "OnTriggerEnter", box);
					}
					else if (!overlap) touching.Remove((box, trigger));
				}
		}

		/// <summary>
		/// Uses only positions and sizes, so rotation and scale don't count, unlike Unity.
		/// </summary>
		private static bool Overlap(BoxCollider a, BoxCollider b)
		{
			Vector3 d = a.transform.position - b.transform.position;
			return Math.Abs(d.x) * 2 < a.size.x + b.size.x && Math.Abs(d.y) * 2 < a.size.y + b.size.y && Math.Abs(d.z) * 2 < a.size.z + b.size.z;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		// Runs the coroutine up to its next yield and notes what it waits for.
		private static void Step(Coroutine c)
		{
			if (!c.routine.MoveNext()) { c.done = true; return; }
			object yielded = c.routine.Current;
			c.waitingFor = yielded as Coroutine;
			c.resumeAt = yielded is WaitForSeconds w ? time + w.seconds : 0;
			c.resumeFrame = frame + 1;
		}

		internal static void Invoke(MonoBehaviour target, string method, float delay) => invokes.Add((target, method, time + delay));
		internal static void CancelInvoke(MonoBehaviour target, string method) => invokes.RemoveAll(i => i.target == target && i.method == method);

		/// <summary>
		/// A component is removed at once without OnDestroy, unlike Unity, which removes it after
		/// the current update loop and calls OnDestroy.
		/// </summary>
		internal static void Destroy(Object obj, float delay)
		{
			if (obj is GameObject go) toDestroy.Add((go, time + delay));
			else if (obj is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
		}

		private static void Remove(GameObject obj)
		{
			if (obj.destroyed) return;
			foreach (var child in obj.transform.children.ToList()) Remove(child.gameObject);
			foreach (var b in obj.components.OfType<MonoBehaviour>().ToList()) Call(b, "OnDestroy");
			foreach (var c in obj.components) c.destroyed = true;
			obj.destroyed = true;
			objects.Remove(obj);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// LoadSceneAsync returns nothing here, unlike Unity, where it returns an AsyncOperation.
	/// </summary>
	public static class SceneManager
	{
		// At the next frame the current scene is destroyed and the named one is built.
		public static void LoadSceneAsync(string sceneName) => Engine.LoadScene(sceneName);
	}
}
