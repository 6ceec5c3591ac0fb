// Stand-in for Unity's object model, not the engine: Object, GameObject, Component, Transform,
// Behaviour and MonoBehaviour, with only the members that the game's scripts call and a few that
// the example and the tests use. Engine.Frame (Engine.cs) plays the engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		internal virtual bool isDestroyed { get { return destroyed; } }

		static bool IsNull (Object o) {
			return (object)o == null || o.isDestroyed;
		}

		/// <summary>
		/// As in Unity, a destroyed object compares equal to null.
		/// </summary>
		public static bool operator == (Object a, Object b) {
			return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals (object other) {
			return base.Equals(other);
		}

		public override int GetHashCode () {
			return base.GetHashCode();
		}

		public static GameObject Instantiate (GameObject original) {
			return original.Clone(true);
		}

		public static void Destroy (GameObject obj) {
			obj.Remove();
		}

		/// <summary>
		/// The first T on an active object of the loaded scene, else null.
		/// </summary>
		public static T FindObjectOfType<T> () where T : Object {
			foreach (GameObject go in Engine.objects) {
				if (go.activeInHierarchy) {
					T found = go.GetComponent<T>();
					if (found != null) {
						return found;
					}
				}
			}
			return null;
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();

		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; } = true;
		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy {
			get { return activeSelf && ((object)transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T> () {
			foreach (Component component in components) {
				if (component is T found) {
					return found;
				}
			}
			return default(T);
		}

		/// <summary>
		/// Copies the object with its children and components; a root copy takes the original's
		/// world position and no parent.
		/// </summary>
		internal GameObject Clone (bool root) {
			GameObject copy = new GameObject(root ? name + "(Clone)" : name);
			copy.activeSelf = activeSelf;
			copy.transform.localPosition = root ? transform.position : transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.rotation = transform.rotation;
			foreach (Component component in components) {
				if (!(component is Transform)) {
					copy.components.Add(component.CopyFor(copy));
				}
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Clone(false).transform.Attach(copy.transform);
			}
			return copy;
		}

		internal void Remove () {
			destroyed = true;
			Engine.objects.Remove(this);
			foreach (Transform child in transform.children.ToArray()) {
				child.gameObject.Remove();
			}
			transform.Attach(null);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		internal override bool isDestroyed { get { return gameObject.destroyed; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T>();
		}

		internal virtual Component CopyFor (GameObject owner) {
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	/// <summary>
	/// World position = parent's world position + parent's world scale × local position, in x and
	/// y; z adds up plainly. Rotation is kept but not applied to positions.
	/// </summary>
	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent { get; private set; }
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation;

		public Vector3 lossyScale {
			get { return (object)parent == null ? localScale : Scale(parent.lossyScale, localScale); }
		}

		public Vector3 position {
			get { return (object)parent == null ? localPosition : parent.position + Scale(parent.lossyScale, localPosition); }
			set {
				if ((object)parent == null) {
					localPosition = value;
				}
				else {
					Vector3 scale = parent.lossyScale;
					Vector3 offset = value - parent.position;
					localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z);
				}
			}
		}

		static Vector3 Scale (Vector3 scale, Vector3 v) {
			return new Vector3(scale.x * v.x, scale.y * v.y, v.z);
		}

		/// <summary>
		/// Keeps the world position.
		/// </summary>
		public void SetParent (Transform newParent) {
			Vector3 world = position;
			Attach(newParent);
			position = world;
		}

		internal void Attach (Transform newParent) {
			if ((object)parent != null) {
				parent.children.Remove(this);
			}
			parent = newParent;
			if ((object)newParent != null) {
				newParent.children.Add(this);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index) {
			return children[index];
		}

		public void Rotate (float x, float y, float z) {
			rotation.eulerAngles += new Vector3(x, y, z);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	/// <summary>
	/// Engine.Frame calls the private Start() once before the first Update(), and Update() every
	/// frame, while the script is enabled and its object active.
	/// </summary>
	public class MonoBehaviour : Behaviour {
		internal bool started;

		public static void print (object message) {
			Console.WriteLine(message);
		}

		/// <summary>
		/// Runs the coroutine at once up to its first yield; Engine.Frame goes on with it.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) {
			Engine.Run(this, routine);
		}

		internal override Component CopyFor (GameObject owner) {
			MonoBehaviour copy = (MonoBehaviour)base.CopyFor(owner);
			copy.started = false;
			return copy;
		}
	}
}
