// Stand-in for UnityEngine's object model: objects, game objects, components, behaviours and transforms.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		internal bool _destroyed;

		public string name { get; set; }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a._destroyed, bNull = (object)b == null || b._destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>
		/// Only a GameObject can be copied here; any other object fails the cast, while Unity also
		/// copies a component or other object.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Engine.Copy((GameObject)original, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Spawn(copy);
			return copy;
		}

		/// <summary>
		/// Only a GameObject can be destroyed here: a component fails the cast, while Unity removes
		/// just that component.
		/// </summary>
		public static void Destroy(Object obj) { Engine.Destroy((GameObject)obj); }

		/// <summary>
		/// Marks the root of the target's hierarchy, whereas Unity keeps only root objects and only
		/// warns when given a child.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { Engine.Root((GameObject)target)._keep = true; }

		public static T FindObjectOfType<T>() where T : Object { return Engine.Live(typeof(T)).OfType<T>().FirstOrDefault(); }

		public static Object[] FindObjectsOfType(Type type)
		{
			Component[] found = Engine.Live(type).ToArray();
			Array typed = Array.CreateInstance(type, found.Length);
			Array.Copy(found, typed, found.Length);
			return (Object[])typed;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true, _keep;

		public string tag = "Untagged";

		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Engine.Add(this, typeof(Transform));
			Engine._objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get { return _activeSelf && !_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value)
				return;
			bool wasActive = activeInHierarchy;
			_activeSelf = value;
			if (Engine._building || wasActive == activeInHierarchy)
				return;
			if (value)
				Engine.Activate(this);
			else
				Engine.Deactivate(this);
		}

		public T GetComponent<T>() { return _components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component
		{
			Component component = Engine.Add(this, typeof(T));
			if (!Engine._building && activeInHierarchy)
				Engine.Awaken(component);
			return (T)component;
		}

		public void SendMessage(string methodName) { Engine.SendAll(this, methodName, null); }
	}

	public class Component : Object
	{
		internal GameObject _gameObject;
		internal bool _awoken, _started;

		public GameObject gameObject { get { return _gameObject; } }

		public Transform transform { get { return _gameObject.transform; } }

		public string tag { get { return _gameObject.tag; } }

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			Collect(_gameObject, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> found)
		{
			if (!go.activeInHierarchy)
				return;
			found.AddRange(go._components.OfType<T>());
			foreach (Transform child in go.transform._children)
				Collect(child.gameObject, found);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				if (_awoken && gameObject.activeInHierarchy)
					Engine.Send(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour { }

	public class ScriptableObject : Object { }

	public class Transform : Component
	{
		internal readonly List<Transform> _children = new List<Transform>();
		Transform _parent;

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		public Quaternion rotation = Quaternion.identity;

		// World positions add up the parents' local positions; rotation and scale don't carry over.
		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 world = position;
				if ((object)_parent != null)
					_parent._children.Remove(this);
				_parent = value;
				if ((object)value != null)
					value._children.Add(this);
				position = world;
			}
		}

		public int childCount { get { return _children.Count; } }

		public Transform GetChild(int index) { return _children[index]; }

		public void Rotate(Vector3 eulers)
		{
			rotation = rotation * Quaternion.Axis(0f, 1f, 0f, eulers.y) * Quaternion.Axis(1f, 0f, 0f, eulers.x) * Quaternion.Axis(0f, 0f, 1f, eulers.z);
		}

		public void LookAt(Transform target)
		{
			Vector3 d = target.position - position;
			float yaw = (float)Math.Atan2(d.x, d.z), pitch = -(float)Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z));
			rotation = Quaternion.Axis(0f, 1f, 0f, yaw * 180f / Mathf.PI) * Quaternion.Axis(1f, 0f, 0f, pitch * 180f / Mathf.PI);
		}
	}
}
