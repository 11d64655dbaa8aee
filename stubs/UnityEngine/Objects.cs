// Stand-in for Unity's object model: Object, GameObject, Component, MonoBehaviour, Transform.
// Objects live in the scene that Engine runs; prefabs are GameObjects kept out of it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		// Copies a prefab into the scene: its components with their field values, references to its
		// own components pointed at the copies, as Unity does; then the copy wakes.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var from = (GameObject)original;
			var copy = new GameObject(from.name + "(Clone)") { tag = from.tag };
			var copies = new Dictionary<Component, Component> { [from.transform] = copy.transform };
			foreach (var component in from.components.Where(c => c != from.transform)) {
				var made = (Component)component.MemberwiseClone();
				made.gameObject = copy;
				copy.components.Add(made);
				copies[component] = made;
			}
			// Only fields holding a Component are repointed; a field holding the prefab's
			// GameObject, or an array of its components, still points at the prefab, whereas Unity
			// repoints those to the copy as well.
			foreach (var made in copy.components)
				foreach (var field in made.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (field.GetValue(made) is Component c && copies.TryGetValue(c, out var target))
						field.SetValue(made, target);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var made in copy.components)
				Engine.Send(made, "Awake");
			return copy;
		}

		/// <summary>
		/// Takes only a GameObject, unlike Unity, which can also destroy a single component; it
		/// also hides the object from Live at once rather than after the frame's Update loop.
		/// </summary>
		public static void Destroy(Object obj) {
			((GameObject)obj).destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target) {
			((GameObject)target).kept = true;
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool active = true, inScene, kept, destroyed;

		public GameObject(string name) : this(name, true) {
		}

		// A prefab when inScene is false: it gets no calls and is only copied.
		public GameObject(string name, bool inScene) {
			this.name = name;
			this.inScene = inScene;
			if (inScene)
				Engine.objects.Add(this);
			transform = (Transform)AddComponent(typeof(Transform));
		}

		public Component AddComponent(Type componentType) {
			var component = (Component)Activator.CreateInstance(componentType);
			component.gameObject = this;
			components.Add(component);
			if (inScene)
				Engine.Send(component, "Awake");
			return component;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

		public void SetActive(bool value) { active = value; }

		public static GameObject Find(string name) { return Engine.Live().FirstOrDefault(o => o.name == name); }

		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }
		public Collider collider { get { return (Collider)GetComponent(typeof(Collider)); } }
		public GUITexture guiTexture { get { return (GUITexture)GetComponent(typeof(GUITexture)); } }

		public void SendMessage(string methodName, object value) {
			foreach (var component in components.ToArray())
				Engine.Send(component, methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

		public Component[] GetComponents(Type type) { return gameObject.components.Where(type.IsInstanceOfType).ToArray(); }

		// The stand-in has no hierarchy: an object's children are itself.
		public Component[] GetComponentsInChildren(Type type) { return GetComponents(type); }
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void StartCoroutine(IEnumerator routine) {
			Engine.Run(this, routine);
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation;

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation.eulerAngles = value; }
		}

		public Vector3 forward { get { return rotation.Rotate(new Vector3(0, 0, 1)); } }

		public void Rotate(float xAngle, float yAngle, float zAngle) {
			eulerAngles += new Vector3(xAngle, yAngle, zAngle);
		}

		public void Translate(float x, float y, float z) {
			position += rotation.Rotate(new Vector3(x, y, z));
		}
	}
}
