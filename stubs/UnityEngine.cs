// Stand-in for the Unity engine (UnityEngine), a host that no registry serves: only the members
// that src/ and example/ call. The vector and rotation math is real; the frames, the input and
// the trigger calls are left to whoever runs the scripts (example/, tests/).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public override string ToString () {
			return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Quaternion {
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Turns euler.z degrees about the z axis, then euler.x about the x axis, then euler.y about
		// the y axis.
		public static Quaternion Euler (Vector3 euler) {
			return Turn(Vector3.up, euler.y) * Turn(Vector3.right, euler.x) * Turn(Vector3.forward, euler.z);
		}

		static Quaternion Turn (Vector3 axis, float degrees) {
			double half = degrees * Math.PI / 360;
			float sin = (float)Math.Sin(half);
			return new Quaternion(axis.x * sin, axis.y * sin, axis.z * sin, (float)Math.Cos(half));
		}

		// The angles that Euler turns back into this rotation, each from 0 to 360.
		public Vector3 eulerAngles {
			get {
				double m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
				double m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
				double m12 = 2 * (y * z - w * x);
				return new Vector3(Degrees(Math.Asin(Math.Clamp(-m12, -1, 1))), Degrees(Math.Atan2(m02, m22)), Degrees(Math.Atan2(m10, m11)));
			}
		}

		static float Degrees (double radians) {
			float degrees = (float)(radians * 180 / Math.PI);
			return degrees < 0 ? degrees + 360 : degrees;
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			// v + 2w (u x v) + 2u x (u x v), with u the vector part of q
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Cross(u, v) * 2;
			return v + t * q.w + Cross(u, t);
		}

		static Vector3 Cross (Vector3 a, Vector3 b) {
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
	}

	public static class Mathf {
		public static float Round (float f) {
			return (float)Math.Round(f);
		}
	}

	// Set by whoever runs the frames.
	public static class Time {
		public static float deltaTime;
	}

	public static class Application {
		public static int targetFrameRate = -1;
	}

	// Set by whoever runs the frames: the axes' values, and the keys pressed in this frame only.
	public static class Input {
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static HashSet<string> keysDown = new HashSet<string>();

		public static float GetAxis (string axisName) {
			return axes.GetValueOrDefault(axisName);
		}

		public static bool GetKeyDown (string name) {
			return keysDown.Contains(name);
		}
	}

	public class GameObject {
		public string name;
		public Transform transform;
		public bool activeSelf = true;
		List<Component> components = new List<Component>();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T GetComponent<T> () {
			foreach (Component component in components) {
				if (component is T found) return found;
			}
			return default(T);
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}
	}

	public class Component {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string name { get { return gameObject.name; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component {
	}

	// World position and rotation; parent is kept as a reference, with no hierarchy maths.
	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		// Turns about the transform's own axes.
		public void Rotate (Vector3 eulers) {
			rotation = rotation * Quaternion.Euler(eulers);
		}

		public Vector3 TransformDirection (Vector3 direction) {
			return rotation * direction;
		}

		public Vector3 InverseTransformDirection (Vector3 direction) {
			return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w) * direction;
		}
	}

	public class Collider : Component {
	}

	// Moves over a flat floor at y = 0, with nothing else to bump into.
	public class CharacterController : Collider {
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }

		public void Move (Vector3 motion) {
			Vector3 start = transform.position;
			Vector3 end = start + motion;
			isGrounded = end.y <= 0;
			if (isGrounded) end.y = 0;
			transform.position = end;
			velocity = (end - start) * (1 / Time.deltaTime);
		}
	}

	// The sound device's stand-in: playing writes one line naming the GameObject.
	public class AudioSource : Component {
		public void Play () {
			Console.WriteLine("sound: " + name);
		}
	}
}
