// Stand-in for Unity coroutines (Unity 4): Coroutine, YieldInstruction, WaitForSeconds/FixedUpdate/EndOfFrame, the scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal string m_MethodName;
		internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal Engine.WaitKind m_Wait;
		internal double m_Until;
		internal int m_YieldFrame;
		internal Coroutine m_WaitFor;
		internal WWW m_WaitWWW;
		internal bool m_Done;
		internal Coroutine() { }
	}

	public static partial class Engine
	{
		internal enum WaitKind { Frame, FixedUpdate, EndOfFrame, Coroutine }

		static List<Coroutine> s_Coroutines = new List<Coroutine>();

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = mb, m_MethodName = methodName };
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			while (true)
			{
				if (co.m_Done) return;
				if (co.m_Stack.Count == 0 || co.m_Owner.m_Destroyed) { Finish(co); return; }
				IEnumerator top = co.m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { LogException(e); Finish(co); return; }
				if (co.m_Done) return;
				if (!moved) { co.m_Stack.Pop(); continue; }
				object y = top.Current;
				co.m_YieldFrame = s_FrameCount;
				co.m_Wait = WaitKind.Frame;
				co.m_Until = 0;
				co.m_WaitFor = null;
				co.m_WaitWWW = y as WWW;
				if (y is IEnumerator) { co.m_Stack.Push((IEnumerator)y); continue; }
				if (y is Coroutine)
				{
					Coroutine other = (Coroutine)y;
					if (other.m_Done) continue;
					co.m_Wait = WaitKind.Coroutine;
					co.m_WaitFor = other;
				}
				else if (y is WaitForSeconds) co.m_Until = s_Time + ((WaitForSeconds)y).m_Seconds;
				else if (y is WaitForFixedUpdate) co.m_Wait = WaitKind.FixedUpdate;
				else if (y is WaitForEndOfFrame) co.m_Wait = WaitKind.EndOfFrame;
				return;
			}
		}

		static void Finish(Coroutine co) { Finish(co, true); }

		static void Finish(Coroutine co, bool wake)
		{
			if (co.m_Done) return;
			co.m_Done = true;
			co.m_Stack.Clear();
			s_Coroutines.Remove(co);
			if (!wake) return;
			foreach (Coroutine w in s_Coroutines.ToArray())
				if (!w.m_Done && w.m_Wait == WaitKind.Coroutine && w.m_WaitFor == co) Step(w);
		}

		static void ResumeCoroutines(WaitKind kind)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done || co.m_Wait != kind) continue;
				if (co.m_Owner.m_Destroyed) { Finish(co); continue; }
				if (kind == WaitKind.Frame && (co.m_YieldFrame >= s_FrameCount || s_Time + 1e-6 < co.m_Until || (co.m_WaitWWW != null && !co.m_WaitWWW.isDone))) continue;
				if (kind == WaitKind.EndOfFrame && co.m_YieldFrame > s_FrameCount) continue;
				Step(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour mb, string methodName)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
				if (co.m_Owner == (object)mb && (methodName == null || co.m_MethodName == methodName)) Finish(co, false);
		}
	}
}
