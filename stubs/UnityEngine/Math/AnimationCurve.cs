// Stand-in for AnimationCurve, Keyframe and WrapMode (UnityEngine): keyed curve with Hermite interpolation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		PingPong = 4,
		Default = 0,
		ClampForever = 8,
		Clamp = 1
	}

	[Serializable]
	public struct Keyframe
	{
		float m_Time;
		float m_Value;
		float m_InTangent;
		float m_OutTangent;
		int m_TangentMode;

		public Keyframe(float time, float value)
		{
			m_Time = time;
			m_Value = value;
			m_InTangent = 0f;
			m_OutTangent = 0f;
			m_TangentMode = 0;
		}
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			m_Time = time;
			m_Value = value;
			m_InTangent = inTangent;
			m_OutTangent = outTangent;
			m_TangentMode = 0;
		}

		public float time { get { return m_Time; } set { m_Time = value; } }
		public float value { get { return m_Value; } set { m_Value = value; } }
		public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
		public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
		public int tangentMode { get { return m_TangentMode; } set { m_TangentMode = value; } }
	}

	[Serializable]
	public sealed class AnimationCurve
	{
		List<Keyframe> m_Keys = new List<Keyframe>();
		WrapMode m_PreWrap = WrapMode.ClampForever;
		WrapMode m_PostWrap = WrapMode.ClampForever;

		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get { return m_Keys.ToArray(); }
			set
			{
				m_Keys = new List<Keyframe>(value ?? new Keyframe[0]);
				m_Keys.Sort((a, b) => a.time.CompareTo(b.time));
			}
		}
		public Keyframe this[int index] { get { return m_Keys[index]; } }
		public int length { get { return m_Keys.Count; } }
		public WrapMode preWrapMode { get { return m_PreWrap; } set { m_PreWrap = value; } }
		public WrapMode postWrapMode { get { return m_PostWrap; } set { m_PostWrap = value; } }

		public int AddKey(float time, float value)
		{
			int index = AddKey(new Keyframe(time, value));
			if (index >= 0) SmoothTangents(index, 0f);
			return index;
		}
		public int AddKey(Keyframe key)
		{
			int i = 0;
			while (i < m_Keys.Count && m_Keys[i].time < key.time) i++;
			if (i < m_Keys.Count && m_Keys[i].time == key.time) return -1;
			m_Keys.Insert(i, key);
			return i;
		}
		public int MoveKey(int index, Keyframe key)
		{
			m_Keys.RemoveAt(index);
			int i = 0;
			while (i < m_Keys.Count && m_Keys[i].time < key.time) i++;
			m_Keys.Insert(i, key);
			return i;
		}
		public void RemoveKey(int index) { m_Keys.RemoveAt(index); }
		public void SmoothTangents(int index, float weight)
		{
			Keyframe k = m_Keys[index];
			float slope = 0f;
			if (index > 0 && index < m_Keys.Count - 1)
			{
				Keyframe p = m_Keys[index - 1], n = m_Keys[index + 1];
				float dp = k.time - p.time, dn = n.time - k.time;
				float sp = dp != 0f ? (k.value - p.value) / dp : 0f;
				float sn = dn != 0f ? (n.value - k.value) / dn : 0f;
				slope = (sp + sn) * 0.5f;
			}
			k.inTangent = slope;
			k.outTangent = slope;
			m_Keys[index] = k;
		}

		public float Evaluate(float time)
		{
			int count = m_Keys.Count;
			if (count == 0) return 0f;
			if (count == 1) return m_Keys[0].value;
			float start = m_Keys[0].time;
			float end = m_Keys[count - 1].time;
			float span = end - start;
			if (time < start) time = Wrap(time, start, span, m_PreWrap);
			else if (time > end) time = Wrap(time, start, span, m_PostWrap);
			if (time <= start) return m_Keys[0].value;
			if (time >= end) return m_Keys[count - 1].value;
			int i = 1;
			while (i < count - 1 && m_Keys[i].time < time) i++;
			Keyframe k0 = m_Keys[i - 1];
			Keyframe k1 = m_Keys[i];
			float dt = k1.time - k0.time;
			if (dt <= 0f) return k1.value;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
			float s = (time - k0.time) / dt;
			float s2 = s * s;
			float s3 = s2 * s;
			float h00 = 2f * s3 - 3f * s2 + 1f;
			float h10 = s3 - 2f * s2 + s;
			float h01 = -2f * s3 + 3f * s2;
			float h11 = s3 - s2;
			return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
		}

		static float Wrap(float time, float start, float span, WrapMode mode)
		{
			if (span <= 0f) return start;
			if (mode == WrapMode.Loop) return start + Mathf.Repeat(time - start, span);
			if (mode == WrapMode.PingPong) return start + Mathf.PingPong(time - start, span);
			return time;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float tangent = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
		}
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}
	}
}
