// Stand-in for UnityEngine.Animation, AnimationState and AnimationClip (Unity 4): named clips whose states advance each frame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
		public float frameRate { get; set; } = 30f;
	}

	public class AnimationState
	{
		internal AnimationClip m_Clip;
		internal string m_Name;

		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; }
		public bool enabled { get; set; }
		public WrapMode wrapMode { get; set; }
		public int layer { get; set; }
		public string name { get { return m_Name; } set { m_Name = value; } }
		public AnimationClip clip { get { return m_Clip; } }
		public float length { get { return m_Clip != null ? m_Clip.length : 0f; } }
		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
		public float normalizedSpeed
		{
			get { return length > 0f ? speed / length : 0f; }
			set { speed = value * length; }
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		WrapMode m_WrapMode = WrapMode.Default;
		List<AnimationState> m_States = new List<AnimationState>();

		public WrapMode wrapMode
		{
			get { return m_WrapMode; }
			set { m_WrapMode = value; foreach (AnimationState s in m_States) s.wrapMode = value; }
		}

		public AnimationState this[string name] { get { return Find(name); } }

		AnimationState Find(string name)
		{
			foreach (AnimationState s in m_States) if (s.m_Name == name) return s;
			return null;
		}

		public IEnumerator GetEnumerator() { return new List<AnimationState>(m_States).GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) return;
			AnimationState s = Find(newName);
			if (s == null) { s = new AnimationState { m_Name = newName }; m_States.Add(s); }
			s.m_Clip = clip;
			s.wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : m_WrapMode;
			if (this.clip == null) this.clip = clip;
		}

		public void RemoveClip(string clipName) { m_States.RemoveAll(s => s.m_Name == clipName); }
		public AnimationClip GetClip(string name) { AnimationState s = Find(name); return s != null ? s.m_Clip : null; }
		public int GetClipCount() { return m_States.Count; }

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in m_States) if (s.enabled) return true;
				return false;
			}
		}

		public bool IsPlaying(string name) { AnimationState s = Find(name); return s != null && s.enabled; }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string animation, PlayMode mode) { return Play(animation); }
		public bool Play(string animation)
		{
			AnimationState s = Find(animation);
			if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState o in m_States)
				if (o != s && o.layer == s.layer) { o.enabled = false; o.time = 0f; o.weight = 0f; }
			if (!s.enabled) s.time = 0f;
			s.enabled = true;
			s.weight = 1f;
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }

		public void Stop() { foreach (AnimationState s in m_States) { s.enabled = false; s.time = 0f; s.weight = 0f; } }
		public void Stop(string name) { AnimationState s = Find(name); if (s != null) { s.enabled = false; s.time = 0f; s.weight = 0f; } }
		public void Rewind() { foreach (AnimationState s in m_States) s.time = 0f; }
		public void Rewind(string name) { AnimationState s = Find(name); if (s != null) s.time = 0f; }
		public void Sample() { }

		internal override void EngineAwake() { if (playAutomatically && clip != null && Find(clip.name) != null) Play(clip.name); }

		internal override void AfterClone(Component original)
		{
			List<AnimationState> copies = new List<AnimationState>();
			foreach (AnimationState s in ((Animation)original).m_States)
				copies.Add(new AnimationState { m_Name = s.m_Name, m_Clip = s.m_Clip, time = s.time, speed = s.speed, weight = s.weight, enabled = s.enabled, wrapMode = s.wrapMode, layer = s.layer });
			m_States = copies;
		}

		// once per frame: Once/Clamp stop and rewind at the end, ClampForever holds the last frame, Loop/PingPong run on
		internal void Advance(float dt)
		{
			foreach (AnimationState s in m_States.ToArray())
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				WrapMode w = s.wrapMode;
				float len = s.length;
				if (w == WrapMode.Loop || w == WrapMode.PingPong) continue;
				if (w == WrapMode.ClampForever) { if (s.time > len) s.time = len; if (s.time < 0f) s.time = 0f; continue; }
				if (s.time >= len || s.time < 0f) { s.enabled = false; s.time = 0f; s.weight = 0f; }
			}
		}
	}
}
