// Stand-in for UnityEngine's built-in components and assets: camera, renderers, 2D colliders, audio and the animator.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float aspect = 16f / 9f;

		public static Camera main
		{
			get { return Engine.Live(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); }
		}

		// For an orthographic camera: (0, 0) is the bottom left of the view, (1, 1) the top right.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			return new Vector3(d.x / (2f * orthographicSize * aspect) + 0.5f, d.y / (2f * orthographicSize) + 0.5f, d.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material _material;

		public Material material { get { return (object)_material != null ? _material : _material = new Material(); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class Collider2D : Behaviour { }

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	// No audio device: playing only marks the source.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public int priority = 128;

		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }

		public void PlayDelayed(float delay) { isPlaying = true; }
	}

	public struct AnimatorStateInfo { }

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	// A state of an animator's controller: after its length (if any) it moves to the next state.
	public class AnimatorState
	{
		public string name, next;
		public float length;
		public Type[] behaviours;

		public AnimatorState(string name, float length = 0f, string next = null, params Type[] behaviours)
		{
			this.name = name;
			this.length = length;
			this.next = next;
			this.behaviours = behaviours;
		}
	}

	public class Animator : Behaviour
	{
		public AnimatorState[] states = new AnimatorState[0];
		StateMachineBehaviour[][] _behaviours;
		int _state = -1;
		float _time;
		string _trigger;

		void Awake()
		{
			_behaviours = states.Select(s => s.behaviours.Select(t => (StateMachineBehaviour)Activator.CreateInstance(t)).ToArray()).ToArray();
		}

		void OnEnable()
		{
			_state = states.Length > 0 ? 0 : -1;
			_time = 0f;
			_trigger = null;
		}

		public void SetTrigger(string name) { _trigger = name; }

		public T GetBehaviour<T>() where T : StateMachineBehaviour { return _behaviours.SelectMany(b => b).OfType<T>().FirstOrDefault(); }

		internal void Step()
		{
			if (_state < 0)
				return;
			_time += Time.deltaTime;
			int next = _trigger != null ? Array.FindIndex(states, s => s.name == _trigger) : -1;
			_trigger = null;
			if (next < 0 && states[_state].length > 0f && _time >= states[_state].length)
				next = Array.FindIndex(states, s => s.name == states[_state].next);
			if (next >= 0)
			{
				foreach (StateMachineBehaviour b in _behaviours[_state])
					b.OnStateExit(this, new AnimatorStateInfo(), 0);
				_state = next;
				_time = 0f;
			}
			foreach (StateMachineBehaviour b in _behaviours[_state])
				b.OnStateUpdate(this, new AnimatorStateInfo(), 0);
		}
	}
}

namespace UnityEngine.UI { }

namespace UnityEngine.EventSystems { }
