// Stand-in for Unity's Animation, AnimationClip, AnimationState (headless): clips play for their length, evaluated from Time.time.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		Default = 0,
	}

	public enum AnimationCullingType
	{
		AlwaysAnimate = 0,
	}

	/// <summary>
	/// Holds no curves in this stub, so every clip has the same length; in Unity, length comes from
	/// the clip's animation data.
	/// </summary>
	public class AnimationClip : Object
	{
		// A clip with no animation data (as here) still lasts this long.
		public float length => 0.5f;
	}

	public class AnimationState
	{
		readonly Animation owner;
		float baseTime;
		float baseClock;
		float speed_ = 1f;
		bool enabled_;
		WrapMode wrapMode_;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			this.owner = owner;
			this.clip = clip;
			this.name = name;
		}

		public AnimationClip clip { get; }
		public string name { get; }
		public float length => clip.length;

		public WrapMode wrapMode
		{
			get { return wrapMode_; }
			set { wrapMode_ = value; }
		}

		public float time
		{
			get
			{
				owner.Advance();
				return RawTime(Time.time);
			}
			set
			{
				owner.Advance();
				baseTime = value;
				baseClock = Time.time;
			}
		}

		public float speed
		{
			get { return speed_; }
			set
			{
				owner.Advance();
				baseTime = RawTime(Time.time);
				baseClock = Time.time;
				speed_ = value;
			}
		}

		internal bool playing => enabled_;

		float RawTime(float clock) => enabled_ ? baseTime + (clock - baseClock) * speed_ : baseTime;

		internal bool Ends => wrapMode_ == WrapMode.Once || wrapMode_ == WrapMode.Default;

		// Clock at which a clip that ends reaches its end (or start when played backwards); MaxValue if never.
		internal float EndClock
		{
			get
			{
				if (!enabled_ || !Ends || speed_ == 0f)
					return float.MaxValue;
				float target = speed_ > 0f ? length : 0f;
				return baseClock + (target - baseTime) / speed_;
			}
		}

		internal void Start(float clock, bool rewind)
		{
			if (rewind || !enabled_)
				baseTime = speed_ < 0f ? length : 0f;
			else
				baseTime = RawTime(clock);
			baseClock = clock;
			enabled_ = true;
		}

		// A clip that ended stops and rewinds, as Unity does.
		internal void StopAt(float clock)
		{
			enabled_ = false;
			baseTime = 0f;
			baseClock = clock;
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		[SerializeField]
		AnimationClip clipValue;
		[SerializeField]
		AnimationClip[] clips;
		[SerializeField]
		bool playAutomaticallyValue = true;
		[SerializeField]
		bool animatePhysicsValue;
		[SerializeField]
		AnimationCullingType cullingTypeValue;

		List<AnimationState> states;
		readonly Queue<string> queued = new Queue<string>();

		public AnimationClip clip
		{
			get { return clipValue; }
			set { clipValue = value; }
		}

		public bool playAutomatically
		{
			get { return playAutomaticallyValue; }
			set { playAutomaticallyValue = value; }
		}

		/// <summary>
		/// Stored only in this stub; in Unity, turning it on makes the animation run in the physics
		/// loop.
		/// </summary>
		public bool animatePhysics
		{
			get { return animatePhysicsValue; }
			set { animatePhysicsValue = value; }
		}

		public AnimationCullingType cullingType
		{
			get { return cullingTypeValue; }
			set { cullingTypeValue = value; }
		}

		List<AnimationState> States
		{
			get
			{
				if (states == null)
				{
					states = new List<AnimationState>();
					if (clips != null)
						foreach (AnimationClip c in clips)
							if (c != null)
								AddClip(c, c.name);
					if (clipValue != null && Find(clipValue.name) == null)
						AddClip(clipValue, clipValue.name);
				}
				return states;
			}
		}

		AnimationState Find(string name) => states.Find(s => s.name == name);

		public AnimationState this[string name]
		{
			get
			{
				Advance();
				return Find(name);
			}
		}

		public bool isPlaying
		{
			get
			{
				Advance();
				return states.Exists(s => s.playing);
			}
		}

		public bool IsPlaying(string name)
		{
			Advance();
			AnimationState s = Find(name);
			return s != null && s.playing;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			List<AnimationState> list = States;
			list.RemoveAll(s => s.name == newName);
			list.Add(new AnimationState(this, clip, newName));
		}

		public AnimationClip GetClip(string name) => States.Find(s => s.name == name)?.clip;

		public bool Play()
		{
			return clipValue != null && Play(clipValue.name);
		}

		// Stops the others; a state already playing goes on without rewinding, as in Unity.
		public bool Play(string animation)
		{
			Advance();
			AnimationState target = Find(animation);
			if (target == null)
				return false;
			queued.Clear();
			float clock = Time.time;
			foreach (AnimationState s in states)
				if (s != target && s.playing)
					s.StopAt(clock);
			target.Start(clock, false);
			return true;
		}

		// Headless: nothing is blended, so a cross-fade switches at once.
		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public void PlayQueued(string animation)
		{
			Advance();
			if (Find(animation) == null)
				return;
			if (states.Exists(s => s.playing))
				queued.Enqueue(animation);
			else
				Find(animation).Start(Time.time, true);
		}

		public void CrossFadeQueued(string animation, float fadeLength)
		{
			PlayQueued(animation);
		}

		public void Stop()
		{
			Advance();
			queued.Clear();
			foreach (AnimationState s in states)
				s.StopAt(Time.time);
		}

		public IEnumerator GetEnumerator()
		{
			Advance();
			return states.ToArray().GetEnumerator();
		}

		// Brings the states up to Time.time: clips that reached their end stop, and a queued clip starts when all others have ended.
		internal void Advance()
		{
			List<AnimationState> list = States;
			float now = Time.time;
			while (true)
			{
				float end = float.MaxValue;
				AnimationState ending = null;
				foreach (AnimationState s in list)
				{
					float e = s.EndClock;
					if (e <= now && e < end)
					{
						end = e;
						ending = s;
					}
				}
				if (ending == null)
					return;
				ending.StopAt(end);
				if (queued.Count > 0 && !list.Exists(s => s.playing))
					Find(queued.Dequeue()).Start(end, true);
			}
		}

		void OnEnable()
		{
			if (playAutomaticallyValue)
				Play();
		}
	}
}
