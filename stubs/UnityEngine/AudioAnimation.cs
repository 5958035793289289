// Stand-in for Unity (UnityEngine): audio, animation and particles keep their state (what is playing and
// since when, by Time.time) and produce no sound or motion. Blank clips have length 0.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal float length;
	}

	public class AudioSource : Behaviour
	{
		private bool m_playing;
		private float m_start;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool playOnAwake { get; set; } = true;
		public bool loop { get; set; }
		public int priority { get; set; } = 128;

		public void Play()
		{
			m_playing = clip != null;
			m_start = Time.time;
		}
		public void Stop() { m_playing = false; }
		/// <summary>
		/// Does nothing and leaves isPlaying unchanged, unlike Unity, which plays the clip once
		/// without replacing this source's clip.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public bool isPlaying { get { return m_playing && (loop || Time.time < m_start + clip.length); } }
	}

	public class ParticleSystem : Component
	{
		private bool m_playing = true;   // playOnAwake
		private float m_start;

		public ParticleSystem() { m_start = Time.time; }

		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		internal float duration = 5f;
		public float startSize { get; set; } = 1f;
		public float startLifetime { get; set; } = 5f;
		public Color startColor { get; set; } = Color.white;

		/// <summary>
		/// Starts only this system; Unity's Play also starts the child particle systems by default.
		/// </summary>
		public void Play()
		{
			if (!isPlaying) m_start = Time.time;
			m_playing = true;
		}
		/// <summary>
		/// Stops only this system; Unity's Stop() with no argument also stops the child systems.
		/// </summary>
		public void Stop() { m_playing = false; }
		public void Stop(bool withChildren)
		{
			Stop();
			if (withChildren)
			{
				foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.Stop();
			}
		}
		// Removes the emitted particles: none are simulated here.
		public void Clear() { }
		public bool isPlaying { get { return m_playing && (loop || Time.time < m_start + duration); } }
	}

	public class AnimationClip : Object
	{
		internal float length;
	}

	public class AnimationState
	{
		internal Animation m_owner;
		private float m_time;
		private float m_stamp;
		private float m_speed = 1f;
		private bool m_enabled;

		internal string name;
		internal AnimationClip clip;
		public float weight { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }

		public bool enabled
		{
			get { return m_enabled; }
			set { m_time = time; m_stamp = Time.time; m_enabled = value; }
		}
		public float time
		{
			get { return m_enabled ? m_time + (Time.time - m_stamp) * m_speed : m_time; }
			set { m_time = value; m_stamp = Time.time; }
		}
		public float speed
		{
			get { return m_speed; }
			set { m_time = time; m_stamp = Time.time; m_speed = value; }
		}
		public float normalizedTime
		{
			get { return length > 0f ? time / length : 1f; }
			set { time = value * length; }
		}

		// Playing: enabled and, unless the clip repeats, not past its end.
		internal bool Playing
		{
			get
			{
				if (!m_enabled) return false;
				WrapMode w = wrapMode == WrapMode.Default ? m_owner.wrapMode : wrapMode;
				if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
				return m_speed >= 0f ? time < length : time > 0f;
			}
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		private readonly List<AnimationState> m_states = new List<AnimationState>();

		internal AnimationClip clip;
		public WrapMode wrapMode { get; set; }
		public AnimationCullingType cullingType { get; set; }

		// A blank animation knows each clip by the name it is asked for.
		public AnimationState this[string name] { get { return State(name); } }

		private AnimationState State(string name)
		{
			foreach (AnimationState s in m_states)
			{
				if (s.name == name) return s;
			}
			AnimationClip c = new AnimationClip();
			c.name = name;
			AnimationState st = new AnimationState { m_owner = this, name = name, clip = c };
			m_states.Add(st);
			return st;
		}

		public bool Play()
		{
			if (clip == null) return false;
			return Play(clip.name);
		}
		/// <summary>
		/// Returns true for any name, because State makes a blank clip for an unknown one; Unity
		/// returns false when the animation has no clip by that name.
		/// </summary>
		public bool Play(string animation)
		{
			AnimationState target = State(animation);
			foreach (AnimationState s in m_states)
			{
				if (s != target) s.enabled = false;
			}
			target.time = 0f;
			target.weight = 1f;
			target.enabled = true;
			return true;
		}
		/// <summary>
		/// Switches at once, as Play does; Unity fades the other clips out over 0.3 seconds.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void Stop()
		{
			foreach (AnimationState s in m_states)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}
		public void Stop(string name)
		{
			foreach (AnimationState s in m_states)
			{
				if (s.name == name)
				{
					s.enabled = false;
					s.time = 0f;
				}
			}
		}
		public bool IsPlaying(string name)
		{
			foreach (AnimationState s in m_states)
			{
				if (s.name == name) return s.Playing;
			}
			return false;
		}
		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in m_states)
				{
					if (s.Playing) return true;
				}
				return false;
			}
		}
		// Applies the current state of the clips: there is nothing to pose.
		public void Sample() { }

		public IEnumerator GetEnumerator() { return m_states.ToArray().GetEnumerator(); }
	}

	public class Animator : Behaviour
	{
	}
}
