// Stand-in for the Unity engine's scripting API (UnityEngine): only the members that the game's
// scripts call. It does no rendering or audio; the player loop that drives it is in PlayerLoop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b) => (a is null || a.destroyed) ? (b is null || b.destroyed) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;

		public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);

		/// <summary>
		/// Copies only this object's own components, shallowly and with their field values as they
		/// stand, and copies no child objects. Unity's Instantiate clones the whole hierarchy and
		/// points the clone's references to its own objects.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
			copy.SetActive(original.activeSelf);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (var c in original.components.Where(c => !(c is Transform)))
			{
				var clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				if (clone is MonoBehaviour m) m.awoken = m.started = false;
				copy.components.Add(clone);
			}
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		private bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => active = value;

		// By type, base types and interfaces included.
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		/// <summary>
		/// A tag nobody defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		/// <summary>
		/// Matches the whole name only, where Unity's Find also takes a path with slashes.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StopCoroutine(Coroutine routine) => routine.done = true;
		public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
		public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
	}

	// Plain hierarchy: position is the parent's position plus localPosition, and rotation is kept
	// as plain euler angles.
	public class Transform : Component
	{
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get => parentTransform;
			set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
		}
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localEulerAngles { get; set; }
		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}
		public Vector3 eulerAngles { get => localEulerAngles; set => localEulerAngles = value; }
		public Quaternion rotation { get => localRotation; set => localRotation = value; }
		public Quaternion localRotation { get => new Quaternion { eulerAngles = localEulerAngles }; set => localEulerAngles = value.eulerAngles; }

		/// <summary>
		/// Looks only at direct children, by whole name, where Unity's Transform.Find also follows
		/// a slash-separated path.
		/// </summary>
		public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
		public Transform FindChild(string name) => Find(name);
		/// <summary>
		/// Adds to the euler angles, while Unity's Rotate turns about the object's local axes by
		/// default.
		/// </summary>
		public void Rotate(Vector3 eulers) => localEulerAngles += eulers;
		/// <summary>
		/// Moves along the world axes, while Unity's Translate moves along the object's local axes
		/// by default.
		/// </summary>
		public void Translate(Vector3 translation) => position += translation;
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0f, 1f);
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 toTarget = target - current;
			float distance = toTarget.magnitude;
			return distance <= maxDistanceDelta ? target : current + toTarget * (maxDistanceDelta / distance);
		}
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles { get; set; }
		public static Quaternion identity => new Quaternion();
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1);
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180.0);
		public static float Abs(float f) => Math.Abs(f);
		public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
		public static int Clamp(int value, int min, int max) => Math.Min(Math.Max(value, min), max);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);
		public static float Tan(float f) => (float)Math.Tan(f);
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random();
		/// <summary>
		/// Ranges from 0 up to but not including 1, where Unity's Random.value may also return 1.
		/// </summary>
		public static float value => (float)random.NextDouble();
	}

	public static class Time
	{
		public static float deltaTime => Engine.FrameTime;
		public static float time => (float)Engine.time;
	}

	public enum KeyCode { UpArrow }

	public struct Touch
	{
		public Vector2 position;
		public int fingerId;
	}

	// The host presses and releases the mouse button and keys with SetMouseButton and SetKey.
	public static class Input
	{
		private static readonly HashSet<object> held = new HashSet<object>();
		public static Vector3 mousePosition { get; set; }
		public static Touch[] touches { get; set; } = new Touch[0];
		public static bool GetMouseButton(int button) => held.Contains(button);
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static Touch GetTouch(int index) => touches[index];
		public static void SetMouseButton(int button, bool down) => Hold(button, down);
		public static void SetKey(KeyCode key, bool down) => Hold(key, down);

		private static void Hold(object input, bool down)
		{
			if (down) held.Add(input); else held.Remove(input);
		}
	}

	public class Rigidbody : Component
	{
		private bool kinematic;
		public float mass = 1f;
		public Vector3 velocity;
		internal Vector3 force;
		// A body made kinematic stops.
		public bool isKinematic { get => kinematic; set { kinematic = value; if (value) velocity = Vector3.zero; } }
		public void AddForce(Vector3 f) => force += f;
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Prints the clip's name instead of playing it. isPlaying stays true until Stop, where
		/// Unity clears it once a clip that does not loop has ended.
		/// </summary>
		public void Play() { isPlaying = true; Debug.Log("Sound: " + clip?.name); }
		public void Stop() => isPlaying = false;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Material(string name) { this.name = name; }
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class MeshRenderer : Component
	{
		/// <summary>
		/// The getter copies only this array, so its Material objects are the ones stored here.
		/// Unity's getter gives the renderer its own instance of each material.
		/// </summary>
		private Material[] shared = new Material[0];
		// Returns a copy, as Unity does: change the copy and assign it back.
		public Material[] materials { get => (Material[])shared.Clone(); set => shared = (Material[])value.Clone(); }
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// Prints the trigger's name instead of setting an animator parameter.
		/// </summary>
		public void SetTrigger(string name) => Debug.Log("Animator " + gameObject.name + ": " + name);
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float aspect = 9f / 16f;
	}

	public class Light : Behaviour
	{
		public float intensity;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public float startLifetime;
		private float rateConstant, shapeAngle, shapeRadius;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public EmissionModule emission => new EmissionModule { system = this };
		public ShapeModule shape => new ShapeModule { system = this };

		public struct MinMaxCurve { public float constant; }

		// The modules are structs that write through to their particle system.
		public struct EmissionModule
		{
			internal ParticleSystem system;
			public MinMaxCurve rate { get => new MinMaxCurve { constant = system.rateConstant }; set => system.rateConstant = value.constant; }
		}

		public struct ShapeModule
		{
			internal ParticleSystem system;
			public float angle { get => system.shapeAngle; set => system.shapeAngle = value; }
			public float radius { get => system.shapeRadius; set => system.shapeRadius = value; }
		}
	}

	// Kept in memory for the run; the host may DeleteAll.
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) ? (int)v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) ? (string)v : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}

	public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }

	public static class Application
	{
		public static bool isEditor => false;
		/// <summary>
		/// Fixed at Android whatever machine runs the code, while Unity reports the platform it
		/// runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		// The Version of the game's build file, Assembly-CSharp.csproj.
		public static string version => AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == "Assembly-CSharp").GetName().Version.ToString(3);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public class HideInInspector : Attribute { }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal double resumeAt;
		internal long resumeFrame;
		internal Coroutine waitingFor;
	}

	// Forwards to the active social platform.
	public static class Social
	{
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser => Active.localUser;
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void LoadAchievements(Action<IAchievement[]> callback) => Active.LoadAchievements(callback);
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
		public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; }
	}
}
