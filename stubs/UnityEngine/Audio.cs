// Stands in for UnityEngine.AudioClip and AudioSource: no sound; a blank clip plays for 120 frames, or until Stop where it loops.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute;
		public bool loop;
		int framesLeft;

		public bool isPlaying
		{
			get { return framesLeft > 0; }
		}

		public void Play()
		{
			framesLeft = clip == null ? 0 : 120;
		}

		public void Stop()
		{
			framesLeft = 0;
		}

		void Update()
		{
			if (framesLeft > 0 && !loop)
				framesLeft--;
		}
	}
}
