// Stand-in for Unity's UnityEngine (not the real engine): AudioClip, AudioSource (every play prints "sound NAME").
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }
		// stand-in creation member: a named clip of the given length in seconds
		public AudioClip(string aName, float aLength) { name = aName; length = aLength; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, ignoreListenerVolume;
		public bool playOnAwake = true;
		public float volume = 1f, pitch = 1f;
		bool mPlaying;
		float mEnd;

		public bool isPlaying { get { return mPlaying && (loop || Time.realtimeSinceStartup < mEnd); } }

		public void Play()
		{
			if (clip == null || !enabled || !gameObject.ActiveInHierarchy) return;
			mPlaying = true;
			mEnd = Time.realtimeSinceStartup + clip.length;
			Report(clip);
		}
		public void PlayOneShot(AudioClip aClip) { Report(aClip); }
		public void Stop() { mPlaying = false; }
		public static void PlayClipAtPoint(AudioClip aClip, Vector3 aPosition) { Report(aClip); }
		static void Report(AudioClip aClip) { if (aClip != null) Host.Print("sound " + aClip.name); }

		internal override void EngineStart() { if (playOnAwake) Play(); }
		internal override void EnabledChanged(bool aEnabled)
		{
			if (!aEnabled) Stop();
			else if (playOnAwake && !isPlaying) Play();
		}
	}
}
