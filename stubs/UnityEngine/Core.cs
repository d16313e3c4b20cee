// Stands in for Unity's engine, which is not on these machines: the scene's objects and components, the frame loop
// in simulated time that Unity runs them by, and the time, input, application and debug members the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		/// <summary>
		/// Destroy leaves the object in the scene in this stub, unlike Unity, which removes it
		/// after the frame.
		/// </summary>
		public static void Destroy(Object obj) {
			// nothing to free: no native engine object stands behind these
		}
	}

	public class GameObject : Object {
		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component {
			return (T)components.Find(c => c is T);
		}

		public static GameObject Find(string name) {
			return Engine.objects.Find(g => g.name == name);
		}

		public string name;
		public Transform transform;
		internal List<Component> components = new List<Component>();
	}

	public class Component : Object {
		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		public Transform transform { get { return gameObject.transform; } }
		public GameObject gameObject;
	}

	public class Transform : Component {
		public Vector3 TransformPoint(Vector3 point) {
			return position + rotation * new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
		}

		public Transform FindChild(string name) {
			GameObject child = Engine.objects.Find(g => g.name == name && g.transform.parent == this);
			return child == null ? null : child.transform;
		}

		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		public Transform parent;
	}

	public class MonoBehaviour : Component {
		public void StartCoroutine(IEnumerator routine) {
			if (routine.MoveNext()) {
				Engine.coroutines.Add(routine);
			}
		}

		internal void Call(string message) {
			MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) {
				method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}

		internal bool started;
	}

	// The host's side: the loaded scene and its frame loop, as Unity runs them.
	public static class Engine {
		public static void Clear() {
			objects.Clear();
			coroutines.Clear();
			Graphics.drawn.Clear();
			Application.targetFrameRate = 0;
			Time.time = Time.deltaTime = 0;
			now = fixedTime = 0;
		}

		// One frame: Start for new behaviours, the fixed steps that fit by the frame's end, Update, then the coroutines.
		public static void Frame(params KeyCode[] keys) {
			Input.keys = keys;
			Graphics.drawn.Clear();
			IEnumerator[] waiting = coroutines.ToArray();
			double frame = 1.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
			now += frame;
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject g in objects) {
				behaviours.AddRange(g.components.FindAll(c => c is MonoBehaviour).ConvertAll(c => (MonoBehaviour)c));
			}
			Time.time = (float)now;
			Time.deltaTime = (float)frame;
			foreach (MonoBehaviour behaviour in behaviours.FindAll(b => !b.started)) {
				behaviour.started = true;
				behaviour.Call("Start");
			}
			while (fixedTime + Time.fixedDeltaTime <= now + 1e-9) {
				fixedTime += Time.fixedDeltaTime;
				Time.time = (float)fixedTime;
				Time.deltaTime = Time.fixedDeltaTime;
				behaviours.ForEach(b => b.Call("FixedUpdate"));
			}
			Time.time = (float)now;
			Time.deltaTime = (float)frame;
			behaviours.ForEach(b => b.Call("Update"));
			foreach (IEnumerator routine in waiting) {
				if (!routine.MoveNext()) {
					coroutines.Remove(routine);
				}
			}
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<IEnumerator> coroutines = new List<IEnumerator>();
		private static double now;
		private static double fixedTime;
	}

	public static class Time {
		public static float time;
		public static float deltaTime;
		public static float fixedDeltaTime = 0.02f;
	}

	public enum KeyCode { C, LeftShift, RightShift, F12, Space }

	// A key that the host presses is down for exactly that frame.
	public static class Input {
		public static bool GetKeyDown(KeyCode key) {
			return Array.IndexOf(keys, key) >= 0;
		}

		public static bool GetKey(KeyCode key) {
			// GetKey is true only in the frame the key is pressed in this stub, unlike Unity,
			// where it stays true while the key is held.
			return GetKeyDown(key);
		}

		internal static KeyCode[] keys = new KeyCode[0];
	}

	public static class Application {
		public static void CaptureScreenshot(string filename) {
			// Only prints the name in this stub, unlike Unity, which saves the screenshot to that
			// file.
			Console.WriteLine("Screenshot: " + filename);
		}

		public static int targetFrameRate;
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogError(object message) {
			Console.Error.WriteLine(message);
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0) {
			// no picture is drawn here
		}
	}

	public class RangeAttribute : Attribute {
		public RangeAttribute(float min, float max) {
		}
	}
}
