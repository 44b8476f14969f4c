// Stand-in for the Unity player loop: scene loads, lifecycle messages by name, Instantiate's copy, 2D triggers and frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

		public static bool QuitRequested { get; internal set; }

		internal static readonly List<GameObject> _objects = new List<GameObject>();
		internal static bool _building;
		internal static string _pendingScene, _sceneName;
		static int _frames;
		static readonly List<GameObject> _toDestroy = new List<GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<(Collider2D, Collider2D)> _overlaps = new HashSet<(Collider2D, Collider2D)>();

		public static void Reset()
		{
			foreach (GameObject go in _objects.ToArray())
				Kill(go, false);
			_toDestroy.Clear();
			_overlaps.Clear();
			_pendingScene = null;
			QuitRequested = false;
			_frames = 0;
			Time.time = 0f;
			Input._keys.Clear();
			Input._mouseDown = false;
			Random._random = new System.Random(0);
		}

		public static void LoadScene(string name)
		{
			foreach (GameObject go in _objects.ToArray())
				if (!Root(go)._keep)
					Kill(go, true);
			_sceneName = name;
			int first = _objects.Count;
			_building = true;
			try { Scenes[name](); }
			finally { _building = false; }
			foreach (GameObject go in _objects.Skip(first).ToArray())
				if ((object)go.transform.parent == null && go.activeSelf)
					Activate(go);
		}

		public static void Press(string key) { Input._keys.Add(key); }

		public static void Click() { Input._mouseDown = true; }

		// One frame of 1/60 s; input is what the player does that frame, as UI events come before Update.
		public static void Frame(Action input = null)
		{
			Time.deltaTime = 1f / 60f;
			Time.time = ++_frames / 60f;
			foreach (Behaviour b in Live(typeof(Behaviour)))
				if (!b._started && b.enabled)
				{
					b._started = true;
					Send(b, "Start", null);
				}
			if (input != null)
				input();
			Broadcast("FixedUpdate");
			Triggers();
			Broadcast("Update");
			foreach (Animator animator in Live(typeof(Animator)))
				if (animator.enabled)
					animator.Step();
			Broadcast("LateUpdate");
			foreach (GameObject go in _toDestroy.ToArray())
				Kill(go, true);
			_toDestroy.Clear();
			if (_pendingScene != null)
			{
				string scene = _pendingScene;
				_pendingScene = null;
				LoadScene(scene);
			}
			Input._keys.Clear();
			Input._mouseDown = false;
		}

		internal static IEnumerable<Component> Live(Type type)
		{
			foreach (GameObject go in _objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go._components.ToArray())
						if (type.IsInstanceOfType(c))
							yield return c;
		}

		static void Broadcast(string message)
		{
			foreach (Behaviour b in Live(typeof(Behaviour)))
				if (b._started && b.enabled && !b._destroyed)
					Send(b, message, null);
		}

		internal static void SendAll(GameObject go, string message, object arg)
		{
			foreach (Component c in go._components.ToArray())
				Send(c, message, arg);
		}

		internal static void Send(Component c, string message, object arg)
		{
			MethodInfo method;
			if (!_methods.TryGetValue((c.GetType(), message), out method))
			{
				for (Type t = c.GetType(); method == null && t != null; t = t.BaseType)
					method = t.GetMethod(message, Members);
				_methods[(c.GetType(), message)] = method;
			}
			if (method == null)
				return;
			try { method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException, c); }
		}

		/// <summary>
		/// Only enabled CircleCollider2D pairs are tested, by distance in x and y alone. Only
		/// OnTriggerEnter2D is ever sent, never OnTriggerStay2D or OnTriggerExit2D as Unity sends.
		/// </summary>
		static void Triggers()
		{
			CircleCollider2D[] colliders = Live(typeof(CircleCollider2D)).Cast<CircleCollider2D>().Where(c => c.enabled).ToArray();
			HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Vector3 d = colliders[i].transform.position - colliders[j].transform.position;
					float reach = colliders[i].radius + colliders[j].radius;
					if (d.x * d.x + d.y * d.y > reach * reach)
						continue;
					overlaps.Add((colliders[i], colliders[j]));
					if (_overlaps.Contains((colliders[i], colliders[j])))
						continue;
					SendAll(colliders[i].gameObject, "OnTriggerEnter2D", colliders[j]);
					SendAll(colliders[j].gameObject, "OnTriggerEnter2D", colliders[i]);
				}
			_overlaps = overlaps;
		}

		internal static Component Add(GameObject go, Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component._gameObject = go;
			go._components.Add(component);
			return component;
		}

		internal static void Awaken(Component c)
		{
			if (!c._awoken)
			{
				c._awoken = true;
				Send(c, "Awake", null);
			}
			if (c is Behaviour b && b.enabled)
				Send(c, "OnEnable", null);
		}

		internal static void Activate(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
				Awaken(c);
			foreach (Transform child in go.transform._children.ToArray())
				if (child.gameObject._activeSelf)
					Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
				if (c._awoken && c is Behaviour b && b.enabled)
					Send(c, "OnDisable", null);
			foreach (Transform child in go.transform._children.ToArray())
				if (child.gameObject._activeSelf)
					Deactivate(child.gameObject);
		}

		internal static void Spawn(GameObject go)
		{
			if (!_building && go.activeInHierarchy)
				Activate(go);
		}

		internal static GameObject Root(GameObject go)
		{
			while ((object)go.transform.parent != null)
				go = go.transform.parent.gameObject;
			return go;
		}

		internal static void Destroy(GameObject go) { _toDestroy.Add(go); }

		/// <summary>
		/// No OnDestroy message reaches the removed components, unlike Unity, which sends it to
		/// each destroyed behaviour.
		/// </summary>
		static void Kill(GameObject go, bool notify)
		{
			if (go._destroyed)
				return;
			if (notify && go.activeInHierarchy)
				Deactivate(go);
			go.transform.parent = null;
			Stack<GameObject> subtree = new Stack<GameObject>(new[] { go });
			while (subtree.Count > 0)
			{
				GameObject g = subtree.Pop();
				g._destroyed = true;
				foreach (Component c in g._components)
					c._destroyed = true;
				foreach (Transform child in g.transform._children)
					subtree.Push(child.gameObject);
				_objects.Remove(g);
			}
		}

		// Copies a hierarchy: serialized fields that point inside it point at the copies, others stay.
		internal static GameObject Copy(GameObject original, Transform parent)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Clone(original, parent, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component from && !(from is Transform))
					for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo field in t.GetFields(Members))
							if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
								field.SetValue(pair.Value, Map(field.GetValue(from), map));
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag, _activeSelf = original._activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.rotation = original.transform.rotation;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (Component c in original._components)
				if (!(c is Transform))
					map[c] = Add(copy, c.GetType());
			foreach (Transform child in original.transform._children)
				Clone(child.gameObject, copy.transform, map);
			return copy;
		}

		static object Map(object value, Dictionary<Object, Object> map)
		{
			Object copy;
			if (value is Object obj)
				return map.TryGetValue(obj, out copy) ? copy : obj;
			if (value is Array array)
			{
				Array mapped = (Array)array.Clone();
				for (int i = 0; i < mapped.Length; i++)
					mapped.SetValue(Map(array.GetValue(i), map), i);
				return mapped;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList mapped = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					mapped.Add(Map(item, map));
				return mapped;
			}
			return value;
		}
	}
}
