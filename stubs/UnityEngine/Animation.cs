// Stand-in for Unity's UnityEngine (not the real engine): Animation, AnimationState, WrapMode (clips are named lengths, time only).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationState
	{
		public string name;
		public float time, speed = 1f, length;
		public bool enabled;
		public int layer;
		public WrapMode wrapMode = WrapMode.Once;

		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
		internal void Advance(float aDelta)
		{
			if (!enabled) return;
			time += aDelta * speed;
			// Here a clip that neither loops nor clamps ends with its time held at length and
			// disabled; Unity's WrapMode.Once rewinds the time to the start when it stops.
			if (time < length) return;
			if (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong) return;   // as Unity: a looping clip's time goes on
			else if (wrapMode == WrapMode.ClampForever) time = length;
			else { time = length; enabled = false; }
		}
	}

	public class Animation : Behaviour
	{
		List<AnimationState> mStates = new List<AnimationState>();

		// stand-in creation member: a clip of the given length
		public AnimationState AddClip(string aName, float aLength)
		{
			AnimationState s = this[aName];
			if (s == null) mStates.Add(s = new AnimationState { name = aName });
			s.length = aLength;
			return s;
		}

		public AnimationState this[string aName]
		{
			get
			{
				foreach (AnimationState s in mStates)
					if (s.name == aName) return s;
				return null;
			}
		}

		public bool Play(string aName)
		{
			AnimationState s = this[aName];
			if (s == null) return false;
			foreach (AnimationState o in mStates)
				if (o != s && o.layer == s.layer) { o.enabled = false; o.time = 0f; }
			if (!s.enabled) s.time = 0f;   // as Unity: a clip already playing is not rewound
			s.enabled = true;
			return true;
		}
		public void Blend(string aName) { Blend(aName, 1f); }
		/// <summary>
		/// Blend here only enables the clip, ignoring the weight and any fading; Unity fades the
		/// clip's weight toward aTargetWeight over time.
		/// </summary>
		public void Blend(string aName, float aTargetWeight)
		{
			AnimationState s = this[aName];
			if (s == null) return;
			if (aTargetWeight > 0) s.enabled = true;
		}
		public void Stop() { foreach (AnimationState s in mStates) { s.enabled = false; s.time = 0f; } }
		public void Stop(string aName)
		{
			AnimationState s = this[aName];
			if (s != null) { s.enabled = false; s.time = 0f; }
		}
		public bool IsPlaying(string aName) { AnimationState s = this[aName]; return s != null && s.enabled; }
		public bool isPlaying { get { foreach (AnimationState s in mStates) if (s.enabled) return true; return false; } }

		internal void Advance(float aDelta) { foreach (AnimationState s in mStates) s.Advance(aDelta); }
		internal override void Cloned()
		{
			List<AnimationState> l = new List<AnimationState>();
			foreach (AnimationState s in mStates) l.Add(s.Copy());
			mStates = l;
		}
	}
}
