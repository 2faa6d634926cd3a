// Stand-in for Unity's audio (AudioClip, AudioSource, AudioListener) and joints (Joint, CharacterJoint, FixedJoint): no sound and no physics, values and play state are kept.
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
		public bool mute;
		public bool playOnAwake = true;
		public bool ignoreListenerVolume;
		public bool ignoreListenerPause;
		public float volume = 1f;
		public float pitch = 1f;
		public float time;
		public float spatialBlend;
		public float panStereo;
		public int priority = 128;
		protected bool _paused;

		public bool isPlaying { get; protected set; }

		public void Play()
		{
			isPlaying = true;
			_paused = false;
			time = 0f;
		}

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
			isPlaying = _paused = false;
			time = 0f;
		}

		public void Pause()
		{
			_paused = isPlaying;
			isPlaying = false;
		}

		public void UnPause()
		{
			isPlaying = isPlaying || _paused;
			_paused = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
		{
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource s = go.AddComponent<AudioSource>();
			s.clip = clip;
			s.volume = volume;
			s.Play();
			Destroy(go, clip != null ? clip.length : 0f);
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
		public Vector3 connectedAnchor;
		public Vector3 axis = Vector3.right;
		public bool autoConfigureConnectedAnchor = true;
		public float breakForce = Mathf.Infinity;
		public float breakTorque = Mathf.Infinity;
		public bool enableCollision;
	}

	public class CharacterJoint : Joint
	{
		public Vector3 swingAxis = Vector3.up;
	}

	public class FixedJoint : Joint
	{
	}
}
