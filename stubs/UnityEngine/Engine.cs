// A plain stand-in for the Unity engine, not Unity itself: only the members the game's scripts call,
// and Engine.Frame, which runs one frame as Unity's player loop and 2D physics would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public string name;

		public static void Destroy(Object obj) {
			// Marks the object at once, so it reads as false in the same frame; Unity's Destroy
			// takes effect only after the current Update loop.
			obj.destroyed = true;
			(obj as GameObject)?.components.ForEach(Destroy);
			if (obj is Transform transform) GameObject.all.Where(g => g.transform.parent == transform).ToList().ForEach(Destroy);
		}
		public static T[] FindObjectsOfType<T>() where T : Component {
			return GameObject.all.SelectMany(g => g.components).OfType<T>().Where(c => c).ToArray();
		}
		public static implicit operator bool(Object obj) {
			return obj != null && !obj.destroyed;
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}
		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault(c => c);
		}
		public static GameObject Find(string name) {
			return all.Find(g => g && g.name == name);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public bool CompareTag(string tag) {
			return this.tag == tag;
		}
		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = new Quaternion(0, 0, 0, 1);
		public Vector3 localScale = new Vector3(1, 1, 1);
		/// <summary>
		/// Both local members read and write the world values here, where Unity's are relative to
		/// the parent.
		/// </summary>
		public Vector3 localPosition { get { return position; } set { position = value; } }
		public Quaternion localRotation { get { return rotation; } set { rotation = value; } }
		public Transform parent;
		internal Vector3 offset;

		// Only as worldPositionStays false: the position held now is kept as the offset from the parent.
		public void SetParent(Transform parent, bool worldPositionStays) {
			this.parent = parent;
			offset = position;
		}
	}

	public class ScriptableObject : Object {
		public static T CreateInstance<T>() where T : ScriptableObject, new() {
			return new T();
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {}

	public struct Vector2 {
		public float x, y;
		public static Vector2 zero = new Vector2(0, 0);

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
		public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta) {
			N.Vector2 gap = (N.Vector2)target - current;
			if (gap.Length() <= maxDistanceDelta) return target;
			return (N.Vector2)current + N.Vector2.Normalize(gap) * maxDistanceDelta;
		}
		public static implicit operator N.Vector2(Vector2 v) { return new N.Vector2(v.x, v.y); }
		public static implicit operator Vector2(N.Vector2 v) { return new Vector2(v.X, v.Y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) { return (N.Vector3)a + (N.Vector3)b; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return N.Vector3.Lerp(a, b, Mathf.Clamp(t, 0, 1)); }
		public static float Distance(Vector3 a, Vector3 b) { return N.Vector3.Distance(a, b); }
		public static implicit operator N.Vector3(Vector3 v) { return new N.Vector3(v.x, v.y, v.z); }
		public static implicit operator Vector3(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
		public static implicit operator N.Quaternion(Quaternion q) { return new N.Quaternion(q.x, q.y, q.z, q.w); }
		// Unity's order: z first, then x, then y, as System.Numerics' roll, pitch, yaw.
		public static Quaternion Euler(float x, float y, float z) {
			N.Quaternion q = N.Quaternion.CreateFromYawPitchRoll(Radians(y), Radians(x), Radians(z));
			return new Quaternion(q.X, q.Y, q.Z, q.W);
		}
		public static Quaternion Euler(Vector3 euler) {
			return Euler(euler.x, euler.y, euler.z);
		}
		public Vector3 eulerAngles {
			get {
				N.Quaternion q = N.Quaternion.Normalize(new N.Quaternion(x, y, z, w));
				float pitch = MathF.Asin(Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1));
				float yaw = MathF.Atan2(2 * (q.W * q.Y + q.X * q.Z), 1 - 2 * (q.X * q.X + q.Y * q.Y));
				float roll = MathF.Atan2(2 * (q.W * q.Z + q.X * q.Y), 1 - 2 * (q.X * q.X + q.Z * q.Z));
				return new Vector3(Degrees(pitch), Degrees(yaw), Degrees(roll));
			}
		}
		private static float Radians(float degrees) {
			return degrees * MathF.PI / 180;
		}
		private static float Degrees(float radians) {
			float degrees = radians * 180 / MathF.PI % 360;
			return degrees < 0 ? degrees + 360 : degrees;
		}
	}

	public static class Mathf {
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
	}

	public static class Random {
		private static System.Random random = new System.Random();

		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Time {
		public static float deltaTime;
	}

	public static class Screen {
		/// <summary>
		/// Fixed here; Unity gives the real screen height in pixels.
		/// </summary>
		public static int height = 1080;
	}

	public enum KeyCode { Space, E, W }

	public static class Input {
		internal static HashSet<string> held = new HashSet<string>(), before = held;

		/// <summary>
		/// Gives -1, 0 or 1 at once from d/a or w/s, where Unity's keyboard axes ease toward those
		/// values; any other name reads w/s, where Unity throws for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) {
			return axisName == "Horizontal" ? Held("d") - Held("a") : Held("w") - Held("s");
		}
		public static bool GetKeyDown(string name) { return held.Contains(name) && !before.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString().ToLower()); }
		public static bool GetKeyUp(KeyCode key) { return before.Contains(key.ToString().ToLower()) && !held.Contains(key.ToString().ToLower()); }
		private static int Held(string name) { return held.Contains(name) ? 1 : 0; }
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1;

		// Unity's default force mode: one 0.02 s physics step on a body of mass 1.
		public void AddForce(Vector2 force) {
			velocity = (N.Vector2)velocity + (N.Vector2)force * 0.02f;
		}
	}

	public class Collider2D : Component {
		public bool isTrigger;
		/// <summary>
		/// Only this object and its direct parent are checked; Unity looks up the whole chain of
		/// parents.
		/// </summary>
		public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>() ?? transform.parent?.GetComponent<Rigidbody2D>(); } }
	}

	public class Collision2D {
		public GameObject gameObject;
	}

	public class Animator : Component {
		private SortedDictionary<string, object> parameters = new SortedDictionary<string, object>();

		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out object value) ? (float)value : 0; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object value) && (bool)value; }
		public override string ToString() {
			return string.Join(" ", parameters.Select(p => p.Key + "=" + p.Value));
		}
	}

	public class Camera : Component {
		/// <summary>
		/// Starts at 0 here; a Unity camera starts at 5.
		/// </summary>
		public float orthographicSize;
	}

	/// <summary>
	/// The host's call: one frame of Unity's player loop with these keys held.
	/// </summary>
	public static class Engine {
		internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>
		/// Physics runs once per frame over the whole deltaTime, where Unity steps it in fixed
		/// steps of 0.02 s by default.
		/// </summary>
		public static void Frame(float deltaTime, params string[] keys) {
			Time.deltaTime = deltaTime;
			Input.before = Input.held;
			Input.held = new HashSet<string>(keys);
			foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.started)) {
				behaviour.started = true;
				Send(behaviour, "Start");
			}
			Physics();
			foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>()) {
				Send(behaviour, "Update");
			}
			SceneManagement.SceneManager.LoadPending();
		}

		internal static void Send(MonoBehaviour behaviour, string message, params object[] args) {
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (behaviour && method != null) method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
		}

		private static void Send(GameObject target, string message, object arg) {
			foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList()) {
				Send(behaviour, message, arg);
			}
		}

		private static void Physics() {
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) {
				body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
				body.transform.position.x += body.velocity.x * Time.deltaTime;
				body.transform.position.y += body.velocity.y * Time.deltaTime;
			}
			foreach (Transform child in Object.FindObjectsOfType<Transform>().Where(t => t.parent)) {
				child.position = (N.Vector3)child.parent.position + N.Vector3.Transform((N.Vector3)child.offset * child.parent.localScale, child.parent.rotation);
			}
			Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Length; i++) {
				for (int j = i + 1; j < colliders.Length; j++) {
					Collider2D a = colliders[i], b = colliders[j];
					Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
					if (bodyA == bodyB || !Overlap(a, b)) continue;
					bool entered = !touching.Contains((a, b));
					now.Add((a, b));
					if (a.isTrigger || b.isTrigger) {
						string message = entered ? "OnTriggerEnter2D" : "OnTriggerStay2D";
						Send(a.gameObject, message, b);
						Send(b.gameObject, message, a);
						continue;
					}
					if (entered) {
						Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
						Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
					}
					// Only this settling is done: two solid colliders that both have bodies stay
					// overlapped, where Unity would push them apart.
					Land(bodyA, a, b, bodyB);
					Land(bodyB, b, a, bodyA);
				}
			}
			foreach ((Collider2D a, Collider2D b) in touching.Except(now).Where(p => p.Item1.isTrigger || p.Item2.isTrigger)) {
				Send(a.gameObject, "OnTriggerExit2D", b);
				Send(b.gameObject, "OnTriggerExit2D", a);
			}
			touching = now;
		}

		/// <summary>
		/// Boxes are sized by localScale and never turned, where Unity's box colliders turn with
		/// their object.
		/// </summary>
		private static bool Overlap(Collider2D a, Collider2D b) {
			Vector3 pa = a.transform.position, pb = b.transform.position, sa = a.transform.localScale, sb = b.transform.localScale;
			return Math.Abs(pa.x - pb.x) < (Math.Abs(sa.x) + Math.Abs(sb.x)) / 2 && Math.Abs(pa.y - pb.y) < (Math.Abs(sa.y) + Math.Abs(sb.y)) / 2;
		}

		// A falling body stops on top of a solid collider that has no Rigidbody2D.
		private static void Land(Rigidbody2D body, Collider2D collider, Collider2D ground, Rigidbody2D groundBody) {
			if (body == null || groundBody != null || body.velocity.y >= 0) return;
			body.velocity = Vector2.zero;
			body.transform.position.y = ground.transform.position.y + (Math.Abs(ground.transform.localScale.y) + Math.Abs(collider.transform.localScale.y)) / 2;
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		/// <summary>
		/// Scenes are not written: the host registers a builder for each scene name.
		/// </summary>
		public static Dictionary<string, Action> builders = new Dictionary<string, Action>();
		public static string loadedScene;
		private static string pending;

		public static void LoadScene(string sceneName) {
			if (builders.ContainsKey(sceneName)) pending = sceneName;
			else Console.Error.WriteLine("Scene '" + sceneName + "' couldn't be loaded: it is not registered.");
		}

		internal static void LoadPending() {
			if (pending == null) return;
			foreach (GameObject gameObject in GameObject.all) {
				Object.Destroy(gameObject);
			}
			GameObject.all.Clear();
			Engine.touching.Clear();
			loadedScene = pending;
			pending = null;
			builders[loadedScene]();
			foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>()) {
				// Always 0, where Unity passes the loaded scene's build index.
				Engine.Send(behaviour, "OnLevelWasLoaded", 0);
			}
		}
	}
}
