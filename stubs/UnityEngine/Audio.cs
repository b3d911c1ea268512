// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener (Unity 4): nothing is heard; play state follows the clip length.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
		internal static void ResetDefaults() { volume = 1f; pause = false; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		bool m_Playing;
		double m_StartedAt;

		public bool isPlaying
		{
			get
			{
				if (!m_Playing || m_Destroyed || !m_Enabled || !m_GameObject.activeInHierarchy || clip == null) return false;
				if (loop) return true;
				return (Engine.s_Unscaled - m_StartedAt) * Mathf.Abs(pitch) < clip.length;
			}
		}

		public float time
		{
			get { return isPlaying && clip.length > 0f ? (float)((Engine.s_Unscaled - m_StartedAt) * Mathf.Abs(pitch)) % clip.length : 0f; }
		}

		public void Play() { m_Playing = true; m_StartedAt = Engine.s_Unscaled; }
		public void Play(ulong delay) { m_Playing = true; m_StartedAt = Engine.s_Unscaled + delay / 44100.0; }
		public void Stop() { m_Playing = false; }
		public void Pause() { m_Playing = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }

		internal override void EngineAwake() { if (playOnAwake && clip != null) Play(); }
		internal override void AfterClone(Component original) { m_Playing = false; }
	}
}
