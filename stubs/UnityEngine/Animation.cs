// Stand-in for UnityEngine.Animation, AnimationState, AnimationClip and AnimationEvent (Unity 4 legacy animation): named states whose time, weight and events advance each frame; no bones are moved.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName = "";

		internal AnimationEvent Copy() { return (AnimationEvent)MemberwiseClone(); }
	}

	public sealed class AnimationClip : Object
	{
		List<AnimationEvent> m_Events = new List<AnimationEvent>();

		public float length { get; set; }
		public WrapMode wrapMode { get; set; }

		// the clip keeps its own copy, in time order
		public void AddEvent(AnimationEvent evt)
		{
			if (evt == null) return;
			m_Events.Add(evt.Copy());
			m_Events.Sort((a, b) => a.time.CompareTo(b.time));
		}

		internal List<AnimationEvent> EventList { get { return m_Events; } }

		internal override void InitCopy() { base.InitCopy(); m_Events = m_Events.ConvertAll(e => e.Copy()); }
	}

	public sealed class AnimationState
	{
		internal AnimationClip m_Clip;
		internal string m_Name;
		internal float m_TargetWeight;
		internal float m_FadeRate;
		internal bool m_StopWhenFaded;
		internal bool m_Fresh;
		internal List<Transform> m_Mixing = new List<Transform>();

		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; }
		public bool enabled { get; set; }
		public WrapMode wrapMode { get; set; }
		public int layer { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public string name { get { return m_Name; } set { m_Name = value; } }
		public AnimationClip clip { get { return m_Clip; } }
		public float length { get { return m_Clip != null ? m_Clip.length : 0f; } }
		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		public void AddMixingTransform(Transform mix) { if (mix != null && !m_Mixing.Contains(mix)) m_Mixing.Add(mix); }

		internal WrapMode Mode { get { return wrapMode == WrapMode.Default ? WrapMode.Once : wrapMode; } }

		internal AnimationState CopyState()
		{
			AnimationState s = (AnimationState)MemberwiseClone();
			s.m_Mixing = new List<Transform>(m_Mixing);
			return s;
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		class Queued { public AnimationState state; public float fade; }

		public AnimationClip clip;
		public bool playAutomatically = true;
		WrapMode m_WrapMode = WrapMode.Default;
		List<AnimationState> m_States = new List<AnimationState>();
		List<Queued> m_Queue = new List<Queued>();

		public WrapMode wrapMode
		{
			get { return m_WrapMode; }
			set { m_WrapMode = value; foreach (AnimationState s in m_States) s.wrapMode = value; }
		}

		public AnimationState this[string name] { get { return Find(name); } }

		// the default clip has a state of its own, as in Unity's list of animations
		AnimationState Find(string name)
		{
			foreach (AnimationState s in m_States) if (s.m_Name == name) return s;
			if (clip != null && clip.name == name) { AddClip(clip, name); return m_States[m_States.Count - 1]; }
			return null;
		}

		public IEnumerator GetEnumerator() { return new List<AnimationState>(m_States).GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) return;
			AnimationState s = null;
			foreach (AnimationState o in m_States) if (o.m_Name == newName) s = o;
			if (s == null) { s = new AnimationState { m_Name = newName }; m_States.Add(s); }
			s.m_Clip = clip;
			s.wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : m_WrapMode;
			if (this.clip == null) this.clip = clip;
		}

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

		static void Halt(AnimationState s)
		{
			s.enabled = false;
			s.time = 0f;
			s.weight = 0f;
			s.m_FadeRate = 0f;
			s.m_StopWhenFaded = false;
		}

		void Start(AnimationState s)
		{
			if (!s.enabled) { s.time = 0f; s.weight = 0f; s.m_Fresh = true; }
			s.enabled = true;
		}

		static bool SameLayer(AnimationState s, AnimationState target) { return s != target && s.layer == target.layer; }

		void Unqueue(AnimationState target) { m_Queue.RemoveAll(q => q.state.layer == target.layer); }

		AnimationState Lookup(string animation)
		{
			AnimationState s = Find(animation);
			if (s == null) Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!\nPlease attach an animation clip with the name '" + animation + "' or call this function only for existing animations.");
			return s;
		}

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation)
		{
			AnimationState s = Lookup(animation);
			if (s == null) return false;
			Unqueue(s);
			foreach (AnimationState o in m_States) if (SameLayer(o, s)) Halt(o);
			Start(s);
			s.weight = 1f;
			s.m_TargetWeight = 1f;
			s.m_FadeRate = 0f;
			s.m_StopWhenFaded = false;
			return true;
		}

		public void CrossFade(string animation) { CrossFade(animation, 0.3f); }
		public void CrossFade(string animation, float fadeLength)
		{
			AnimationState s = Lookup(animation);
			if (s == null) return;
			Unqueue(s);
			FadeIn(s, fadeLength);
		}

		// the target's weight goes to 1 and the others' of its layer to 0 over fadeLength; the others then stop
		void FadeIn(AnimationState s, float fadeLength)
		{
			if (fadeLength <= 0f) { Play(s.m_Name); return; }
			foreach (AnimationState o in m_States)
				if (SameLayer(o, s) && o.enabled) { o.m_TargetWeight = 0f; o.m_FadeRate = 1f / fadeLength; o.m_StopWhenFaded = true; }
			Start(s);
			s.m_TargetWeight = 1f;
			s.m_FadeRate = 1f / fadeLength;
			s.m_StopWhenFaded = false;
		}

		// like Unity's CompleteOthers queue: it starts as the states of its layer end
		public AnimationState CrossFadeQueued(string animation)
		{
			AnimationState s = Lookup(animation);
			if (s != null) m_Queue.Add(new Queued { state = s, fade = 0.3f });
			return s;
		}

		public void Stop() { m_Queue.Clear(); foreach (AnimationState s in m_States) Halt(s); }
		public void Stop(string name)
		{
			AnimationState s = Find(name);
			if (s == null) return;
			m_Queue.RemoveAll(q => q.state == s);
			Halt(s);
		}

		internal override void EngineAwake() { if (playAutomatically && clip != null && Find(clip.name) != null) Play(clip.name); }

		internal override void AfterClone(Component original)
		{
			m_States = ((Animation)original).m_States.ConvertAll(s => s.CopyState());
			m_Queue = new List<Queued>();
		}

		// once per frame: times and weights move, events between the old and the new time are sent,
		// Once/Clamp stop and rewind at the end, ClampForever holds the last frame, Loop/PingPong run on
		internal void Advance(float dt)
		{
			foreach (AnimationState s in m_States.ToArray())
			{
				if (!s.enabled) continue;
				float prev = s.time;
				s.time += dt * s.speed;
				bool fresh = s.m_Fresh;
				s.m_Fresh = false;
				FireEvents(s, prev, s.time, fresh);
				if (!s.enabled) continue;
				float len = s.length;
				WrapMode w = s.Mode;
				if (w == WrapMode.ClampForever) s.time = Mathf.Clamp(s.time, 0f, len);
				else if (w != WrapMode.Loop && w != WrapMode.PingPong && (s.time >= len || s.time < 0f)) { Halt(s); continue; }
				if (s.m_FadeRate > 0f)
				{
					s.weight = Mathf.MoveTowards(s.weight, s.m_TargetWeight, s.m_FadeRate * dt);
					if (s.weight == s.m_TargetWeight)
					{
						s.m_FadeRate = 0f;
						if (s.m_StopWhenFaded && s.weight <= 0f) Halt(s);
					}
				}
			}
			RunQueue();
		}

		// a queued state starts when every playing state of its layer is about to end (within the fade) or has ended
		void RunQueue()
		{
			while (m_Queue.Count > 0)
			{
				Queued q = m_Queue[0];
				foreach (AnimationState s in m_States)
				{
					if (!s.enabled || s.layer != q.state.layer) continue;
					WrapMode w = s.Mode;
					if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever || s.speed == 0f) return;
					float left = s.speed > 0f ? (s.length - s.time) / s.speed : s.time / -s.speed;
					if (left > q.fade) return;
				}
				m_Queue.RemoveAt(0);
				AnimationState target = q.state;
				if (target.enabled) Halt(target);
				FadeIn(target, q.fade);
			}
		}

		// the event times met between prev and cur, in the clip's own time (repeated for Loop and PingPong)
		void FireEvents(AnimationState s, float prev, float cur, bool fresh)
		{
			if (s.m_Clip == null || s.m_Clip.EventList.Count == 0 || prev == cur && !fresh) return;
			float len = s.length;
			WrapMode w = s.Mode;
			bool loop = (w == WrapMode.Loop || w == WrapMode.PingPong) && len > 0f;
			float period = w == WrapMode.PingPong ? 2f * len : len;
			float lo = Mathf.Min(prev, cur), hi = Mathf.Max(prev, cur);
			if (!loop) hi = Mathf.Min(hi, len);
			List<KeyValuePair<float, AnimationEvent>> due = new List<KeyValuePair<float, AnimationEvent>>();
			foreach (AnimationEvent e in s.m_Clip.EventList.ToArray())
			{
				List<float> at = new List<float>();
				if (!loop) at.Add(e.time);
				else
				{
					int k0 = Mathf.FloorToInt(lo / period) - 1, k1 = Mathf.CeilToInt(hi / period) + 1;
					for (int k = k0; k <= k1; k++)
					{
						at.Add(e.time + k * period);
						if (w == WrapMode.PingPong && e.time < len) at.Add(2f * len - e.time + k * period);
					}
				}
				foreach (float t in at)
				{
					bool inside = cur >= prev ? (t > prev || (fresh && t >= prev)) && t <= cur : t < prev && t >= cur;
					if (inside && t <= hi && t >= lo) due.Add(new KeyValuePair<float, AnimationEvent>(t, e));
				}
			}
			due.Sort((a, b) => cur >= prev ? a.Key.CompareTo(b.Key) : b.Key.CompareTo(a.Key));
			foreach (KeyValuePair<float, AnimationEvent> d in due)
			{
				if (m_Destroyed || !m_GameObject.activeInHierarchy) return;
				Dispatch(d.Value.Copy());
			}
		}

		// like Unity: the function takes nothing or the event itself
		void Dispatch(AnimationEvent e)
		{
			bool received = false;
			foreach (Component c in m_GameObject.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed) continue;
				foreach (MethodInfo m in Engine.FindMethods(mb.GetType(), e.functionName))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length > 1 || (ps.Length == 1 && ps[0].ParameterType != typeof(AnimationEvent))) continue;
					Engine.CallMethod(mb, m, ps.Length == 0 ? null : new object[] { e });
					received = true;
					break;
				}
			}
			if (!received)
				Debug.LogError("AnimationEvent '" + e.functionName + "' has no receiver! Are you missing a component?");
		}
	}
}
