// Stand-in for the Unity engine's audio: no sound is made; a source plays its clip for the clip's length; a reverb
// filter is only on or off.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1f;

		public AudioClip() { }
		public AudioClip(string name, float length = 1f) { _name = name; this.length = length; }
	}

	public class AudioSource : Behaviour, ITick
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		[System.NonSerialized] public float time;
		[System.NonSerialized] bool _playing;
		[System.NonSerialized] bool _paused;

		public bool isPlaying { get { return _playing; } }

		public void Play() { if (clip == null) return; time = 0f; _playing = true; _paused = false; }
		public void Stop() { _playing = false; _paused = false; time = 0f; }
		public void Pause() { _paused |= _playing; _playing = false; }
		/// <summary>Goes on from where Pause left it; a source not paused stays as it is.</summary>
		public void UnPause() { if (_paused) { _paused = false; _playing = true; } }

		void ITick.Tick(float dt)
		{
			if (!_playing || !enabled) return;
			time += dt;
			if (time < clip.length) return;
			if (loop) time -= clip.length;
			else Stop();
		}
	}

	public class AudioReverbFilter : Behaviour
	{
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
