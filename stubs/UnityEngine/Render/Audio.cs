// Stand-in for Unity's audio (AudioClip, AudioSource, AudioListener) and joints (Joint, CharacterJoint): no sound and no physics, values and play state are kept.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; protected set; }
		public int samples { get; protected set; }
		public int channels { get; protected set; }
		public int frequency { get; protected set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1f;
		public float pitch = 1f;
		public float time;

		public bool isPlaying { get; protected set; }

		public void Play()
		{
			isPlaying = true;
			time = 0f;
		}

		/// <summary>
		/// The delay argument is ignored and play state starts at once here, unlike Unity, which
		/// starts the clip after delay seconds.
		/// </summary>
		public void PlayDelayed(float delay)
		{
			Play();
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
			time = 0f;
		}

		public void Pause()
		{
			isPlaying = false;
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;

		internal static void ResetStatics()
		{
			volume = 1f;
			pause = false;
		}
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor;
		public Vector3 axis = Vector3.right;
	}

	public class CharacterJoint : Joint
	{
	}
}
