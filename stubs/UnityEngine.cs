// Stand-in for the Unity engine, which is not rebuilt: only what the game's scripts call.
// SendMessage is how the example and the tests play the engine's part (Awake, Start, OnCollisionEnter2D).
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Component {
		public GameObject gameObject { get; internal set; }
	}

	public class MonoBehaviour : Component {
	}

	public class GameObject {
		private List<Component> components = new List<Component>();

		public bool activeSelf { get; private set; } = true;

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component component in components) {
				if (component is T found) return found;
			}
			return null;
		}

		/// <summary>
		/// Calls the method of that name, private ones too, on each component that has it.
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			foreach (Component component in components.ToArray()) {
				MethodInfo method = component.GetType().GetMethod(methodName,
					BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null) {
					method.Invoke(component, BindingFlags.DoNotWrapExceptions, null,
						method.GetParameters().Length == 0 ? null : new object[] { value }, null);
				}
			}
		}
	}

	public class TextMesh : Component {
		public string text;
	}

	public struct Color {
		public float r, g, b;

		public Color(float r, float g, float b) {
			this.r = r;
			this.g = g;
			this.b = b;
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public float magnitude {
			get { return (float)System.Math.Sqrt(x * x + y * y); }
		}
	}

	public class Collision2D {
		public Vector2 relativeVelocity;
	}

	public static class Debug {
		public static void Log(object message) {
			System.Console.WriteLine(message);
		}
	}

	public static class Random {
		private static System.Random random = new System.Random();

		/// <summary>
		/// An int from min to max, max excluded.
		/// </summary>
		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}

	public class HideInInspector : System.Attribute {
	}
}
