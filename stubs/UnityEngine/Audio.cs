// Stand-in for UnityEngine.AudioSource, AudioClip, AudioListener, AudioSettings and Microphone (Unity 4): nothing is heard, no microphone; play state follows the clip length.
namespace UnityEngine
{
	public enum FFTWindow { Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris }
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public static class AudioSettings
	{
		public static int outputSampleRate { get { return 44100; } }
	}

	// a handset without a microphone: no device, nothing recorded
	public static class Microphone
	{
		public static string[] devices { get { return new string[0]; } }
		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency) { return null; }
		public static void End(string deviceName) { }
		public static int GetPosition(string deviceName) { return 0; }
	}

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
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode;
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

		// nothing is heard: the output is silence
		public void GetOutputData(float[] samples, int channel) { System.Array.Clear(samples, 0, samples.Length); }
		public void GetSpectrumData(float[] samples, int channel, FFTWindow window) { System.Array.Clear(samples, 0, samples.Length); }

		internal override void EngineAwake() { if (playOnAwake && clip != null) Play(); }
		internal override void AfterClone(Component original) { m_Playing = false; }
	}
}
