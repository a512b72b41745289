// Stand-in for Unity's engine (UnityEngine): the scene's objects, components and messages, written
// from what the game's scripts call. It is not Unity: nothing is drawn, loaded or serialized.
using System.Collections;
using System.Linq;
using System.Collections.Generic;

namespace UnityEngine {
#pragma warning disable 660, 661
	public class Object {
		public string name;
		internal bool destroyed;

		static bool Gone(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		/// <summary>A destroyed object compares equal to null, as in Unity.</summary>
		public static bool operator ==(Object a, Object b) { return Gone(a) ? Gone(b) : !Gone(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>Clones a prefab GameObject with its components, field values copied, into the scene.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var prefab = (GameObject)original;
			var clone = new GameObject(prefab.name + "(Clone)") { tag = prefab.tag, activeSelf = prefab.activeSelf };
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clone.transform.localScale = prefab.transform.localScale;
			foreach (var c in prefab.components.Where(c => !(c is Transform)))
				clone.Add((Component)c.MemberwiseClone());
			return clone;
		}

		/// <summary>Removes a GameObject or a single component at the end of the frame.</summary>
		public static void Destroy(Object obj) { if (!Gone(obj)) Engine.doomed.Add(obj); }

		public static T[] FindObjectsOfType<T>() where T : Component {
			return Engine.Live().SelectMany(o => o.components.OfType<T>()).ToArray();
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public GameObject(string name) : this(name, true) {}
		GameObject(string name, bool inScene) {
			this.name = name;
			transform = AddComponent<Transform>();
			if (inScene) Engine.objects.Add(this);
		}
		/// <summary>A prefab: kept out of the scene (not found, not updated), only cloned.</summary>
		public static GameObject Prefab(string name) { return new GameObject(name, false); }

		public void SetActive(bool value) { activeSelf = value; }
		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }
		public T AddComponent<T>() where T : Component, new() { return (T)Add(new T()); }
		internal Component Add(Component c) {
			c.gameObject = this;
			c.destroyed = false;
			c.Created();
			components.Add(c);
			return c;
		}
		/// <summary>Calls the method of that name on every script of this object, private ones too.</summary>
		public void SendMessage(string methodName) { Engine.Send(this, methodName, null); }

		public static GameObject Find(string name) { return Engine.Live().FirstOrDefault(o => o.name == name); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(o => o.activeSelf && o.tag == tag).ToArray(); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class {
			return Engine.Live().Where(o => o.transform.IsUnder(transform)).SelectMany(o => o.components.OfType<T>()).ToArray();
		}
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		/// <summary>Called when the component is added or cloned.</summary>
		internal virtual void Created() {}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		internal override void Created() { started = false; }
		/// <summary>Runs the routine up to its first yield now, then on from each WaitForSeconds.</summary>
		public void StartCoroutine(IEnumerator routine) { Engine.Resume(this, routine); }
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component {
		Transform mParent;
		public Vector3 localPosition;
		public Quaternion localRotation;
		public Vector3 localScale = Vector3.one;
		/// <summary>World position: the parent's position plus the local one (parents neither turn nor scale here).</summary>
		public Vector3 position {
			get { return mParent == null ? localPosition : mParent.position + localPosition; }
			set { localPosition = mParent == null ? value : value - mParent.position; }
		}
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public Transform parent {
			get { return mParent; }
			set { var p = position; mParent = value; position = p; }
		}
		internal bool IsUnder(Transform t) { return this == t || mParent != null && mParent.IsUnder(t); }
	}

	[System.AttributeUsage(System.AttributeTargets.Class)]
	public class AddComponentMenu : System.Attribute {
		public AddComponentMenu(string menuName) {}
	}
}
