// Stand-in for Unity 4's scene objects (UnityEngine): objects, components and transforms, only the
// members the scripts in src/ call and the host needs to build a scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// A destroyed object counts as null, as in the engine.
		internal virtual bool Gone { get { return destroyed; } }
		static bool IsNull(Object o) { return (object)o == null || o.Gone; }

		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && (object)a == (object)b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		// Clones a game object with its components and children; Awake and OnEnable run at once.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only game objects can be copied here; Unity also instantiates a component, copying
			// its game object.
			GameObject copy = ((GameObject)original).Clone(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Transform t in copy.GetComponentsInChildren<Transform>())
				Host.Wake(t.gameObject);
			return copy;
		}

		public static void Destroy(Object obj)
		{
			// Takes effect at once; Unity destroys at the end of the frame.
			obj.destroyed = true;
			if (!(obj is GameObject gone))
				return;
			foreach (Transform child in gone.transform.children.ToArray())
				Destroy(child.gameObject);
			gone.transform.parent = null;
			Host.objects.Remove(gone);
			Host.routines.RemoveAll(r => r.owner.gameObject == gone);
		}

		public static Object FindObjectOfType(Type type)
		{
			return Host.Components().FirstOrDefault(type.IsInstanceOfType);
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return transform.GetComponentsInChildren<T>(); }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		// OnEnable or OnDisable follow on the whole hierarchy; a deactivated object's coroutines end.
		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			foreach (Transform t in GetComponentsInChildren<Transform>())
			{
				if (value)
					Host.Wake(t.gameObject, true);
				else
					Host.SendAll(t.gameObject, "OnDisable");
			}
			Host.routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject copy = new GameObject(parent ? name : name + "(Clone)") { tag = tag, active = active };
			foreach (Component c in components.Where(c => !(c is Transform)))
				copy.components.Add(c.CopyTo(copy));
			copy.transform.position = transform.position;
			copy.transform.rotation = transform.rotation;
			copy.transform.localScale = transform.localScale;
			copy.transform.parent = parent;
			foreach (Transform child in transform.children)
				child.gameObject.Clone(copy.transform);
			return copy;
		}

		public static GameObject Find(string name) { return Host.Active().FirstOrDefault(g => g.name == name); }
		public static GameObject FindWithTag(string tag) { return Host.Active().FirstOrDefault(g => g.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Host.Active().Where(g => g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awake, started;

		internal override bool Gone { get { return destroyed || gameObject.destroyed; } }

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			// Inactive children are included; Unity's overload without includeInactive skips them.
			return gameObject.components.OfType<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
		}

		public void SendMessage(string methodName) { Host.SendAll(gameObject, methodName); }

		// What the engine does with this component each frame, after the coroutines.
		internal virtual void Tick(float deltaTime) { }

		internal Component CopyTo(GameObject owner)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			c.awake = c.started = false;
			return c;
		}
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine) { Host.Resume(new Host.Routine { owner = this, steps = routine }); }

		public void StartCoroutine(string methodName)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			StartCoroutine((IEnumerator)m.Invoke(this, null));
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Transform : Component
	{
		Vector3 place;
		Transform above;
		internal readonly List<Transform> children = new List<Transform>();
		/// <summary>
		/// A plain field: setting it neither turns nor moves the children, unlike Unity.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Children move with their parent.
		public Vector3 position
		{
			get { return place; }
			set
			{
				foreach (Transform child in children)
					child.position += value - place;
				place = value;
			}
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Transform parent
		{
			get { return above; }
			set
			{
				if (above)
					above.children.Remove(this);
				above = value;
				if (value)
					value.children.Add(this);
			}
		}

		public Transform GetChild(int index) { return children[index]; }
		public int GetChildCount() { return children.Count; }

		// Local space, as the engine's default.
		public void Rotate(Vector3 eulerAngles) { rotation = rotation * Quaternion.Euler(eulerAngles); }
		public void Translate(Vector3 translation) { position += rotation * translation; }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 f = (worldPosition - position).normalized;
			rotation = Quaternion.Euler((float)(-Math.Asin(f.y) * 180 / Math.PI), (float)(Math.Atan2(f.x, f.z) * 180 / Math.PI), 0);
		}
	}

	public sealed class HideInInspector : Attribute { }

	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// Ignored here; Unity adds the required component when this one is added.
		/// </summary>
		public RequireComponent(Type requiredComponent) { }
	}
}
