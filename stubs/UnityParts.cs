// Stand-in for the Unity engine's plain parts: art, sound, animation, particles, lights, the camera and the UI
// (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events). State holders; sounds print the clip's name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture
	{
		/// <summary>
		/// Width and height are dropped in this stub, unlike Unity, where the texture is created at
		/// that size and reports it through its width and height.
		/// </summary>
		public Texture2D(int width, int height) { }
	}
	public class Sprite : Object { }
	public class Material : Object
	{
		public Color color = Color.white;
	}
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}
	public class MeshRenderer : Renderer { }
	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, spatialBlend;
		public bool loop, playOnAwake;
		float started = -1;
		public bool isPlaying => started >= 0 && (loop || clip == null || Time.time - started < clip.length);
		/// <summary>
		/// Nothing is played: the clip's name is printed instead. isPlaying compares Time.time with
		/// the clip length alone, so volume and pitch change nothing here. In Unity, pitch changes
		/// playback speed and so how long the clip plays.
		/// </summary>
		public void Play()
		{
			started = Time.time;
			if (clip != null && !AudioListener.pause) Engine.Print("(sound) " + clip.name);
		}
		public void Stop() => started = -1;
	}
	public class AudioListener : Behaviour
	{
		public static bool pause;
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public class AnimationClip : Object
	{
		public float length;
		public AnimationClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}
	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float speed = 1, time;
		public WrapMode wrapMode;
		public float length => clip.length;
	}
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		public List<AnimationClip> clips = new List<AnimationClip>();
		[NonSerialized] Dictionary<string, AnimationState> states;
		[NonSerialized] public List<AnimationState> playing = new List<AnimationState>();
		public void AddClip(AnimationClip c, string name)
		{
			c.name = name;
			clips.Add(c);
		}
		public AnimationState this[string name]
		{
			get
			{
				if (states == null) states = new Dictionary<string, AnimationState>();
				AnimationState s;
				AnimationClip c = clips.FirstOrDefault(x => x.name == name);
				if (!states.TryGetValue(name, out s) && c != null) states[name] = s = new AnimationState { clip = c, name = name };
				return s;
			}
		}
		public bool Play(string name)
		{
			AnimationState s = this[name];
			playing.Clear();
			if (s != null) playing.Add(s);
			return s != null;
		}
		public AnimationState CrossFadeQueued(string name)
		{
			AnimationState s = this[name];
			AnimationState q = new AnimationState { clip = s.clip, name = name, speed = s.speed };
			playing.Add(q);
			return q;
		}
		public void Stop(string name) => playing.RemoveAll(s => s.name == name);
		public void Rewind(string name)
		{
			if (this[name] != null) this[name].time = 0;
		}
		/// <summary>
		/// No state's time ever advances in this stub, so a played clip stays in the list until
		/// Stop or another Play. In Unity, isPlaying turns false when a clip that does not loop
		/// reaches its end.
		/// </summary>
		public bool isPlaying => playing.Count > 0;
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true, playOnAwake = true;
		public float duration = 1;
		[NonSerialized] float started = Time.time;
		[NonSerialized] bool played, stopped;
		public bool isPlaying => (played || playOnAwake) && !stopped && Time.time - started < duration;
		public void Play(bool withChildren = true)
		{
			started = Time.time;
			played = true;
			stopped = false;
			if (withChildren)
				foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
					if (p != this) p.Play(false);
		}
		/// <summary>
		/// Only this system stops, because withChildren is ignored. In Unity, child systems stop
		/// too by default.
		/// </summary>
		public void Stop(bool withChildren = true) => stopped = true;
		public bool IsAlive(bool withChildren = true) => isPlaying || withChildren && GetComponentsInChildren<ParticleSystem>().Any(p => p != this && p.isPlaying);
	}
	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
		float Focal => Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(Screen.width / 2f + d.x * Focal / d.z, Screen.height / 2f + d.y * Focal / d.z, d.z);
		}
		public Ray ScreenPointToRay(Vector3 p) => new Ray(transform.position, transform.rotation * new Vector3((p.x - Screen.width / 2f) / Focal, (p.y - Screen.height / 2f) / Focal, 1));
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction a) => listeners.Add(a);
		public void Invoke()
		{
			foreach (UnityAction a in listeners.ToArray()) a();
		}
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public class PointerEventData { }
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}
	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}
	public class Image : Graphic
	{
		public Sprite sprite;
	}
	public class InputField : Behaviour
	{
		public string text = "";
	}
	public class Slider : Behaviour
	{
		public float minValue, maxValue = 1;
		float current;
		public float value { get { return current; } set { current = Mathf.Clamp(value, minValue, maxValue); } }
	}
	public class Button : Behaviour, EventSystems.IPointerClickHandler
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
		public void OnPointerClick(EventSystems.PointerEventData eventData) => onClick.Invoke();
	}
}
