// Stand-in for Unity's script messaging (Unity 4): calls by name on any access level, SendMessage, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		class InvokeEntry { public MonoBehaviour target; public string method; public double time; public float repeat; public long seq; }

		static Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static long s_InvokeSeq;

		// every instance method of that name, most derived class first
		internal static MethodInfo[] FindMethods(Type t, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!s_Methods.TryGetValue(t, out byName)) { byName = new Dictionary<string, MethodInfo[]>(); s_Methods[t] = byName; }
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type k = t; k != null && k != typeof(MonoBehaviour) && k != typeof(object); k = k.BaseType)
				foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition) list.Add(m);
			found = list.ToArray();
			byName[name] = found;
			return found;
		}

		internal static void LogException(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			string where = "";
			if (e.StackTrace != null)
			{
				string first = e.StackTrace.Split('\n')[0].Trim();
				where = " (" + first + ")";
			}
			Engine.Print("exception " + e.GetType().Name + ": " + e.Message + where);
		}

		// calls the method and starts it as a coroutine when it returns an IEnumerator
		internal static bool CallMethod(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			object r;
			try { r = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { LogException(e); return true; }
			IEnumerator routine = r as IEnumerator;
			if (routine != null) mb.StartCoroutine(routine);
			return true;
		}

		// a lifecycle message: the parameterless method of that name
		internal static bool CallMessage(MonoBehaviour mb, string name)
		{
			foreach (MethodInfo m in FindMethods(mb.GetType(), name))
				if (m.GetParameters().Length == 0) return CallMethod(mb, m, null);
			return false;
		}

		// SendMessage semantics: one argument if the method takes one, none if it takes none
		internal static bool CallWithValue(MonoBehaviour mb, string name, object value, bool hasValue)
		{
			MethodInfo[] ms = FindMethods(mb.GetType(), name);
			if (ms.Length == 0) return false;
			if (hasValue && value != null)
				foreach (MethodInfo m in ms)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value)) return CallMethod(mb, m, new object[] { value });
				}
			foreach (MethodInfo m in ms)
				if (m.GetParameters().Length == 0) return CallMethod(mb, m, null);
			foreach (MethodInfo m in ms)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length != 1) continue;
				Type pt = ps[0].ParameterType;
				if (value == null) return CallMethod(mb, m, new object[] { pt.IsValueType ? Activator.CreateInstance(pt) : null });
				try { return CallMethod(mb, m, new object[] { Convert.ChangeType(value, pt) }); }
				catch (InvalidCastException) { }
				catch (FormatException) { }
			}
			Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name);
			return true;
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (go == null || go.m_Destroyed) return;
			bool received = Deliver(go, name, value, hasValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// Calls name on every MonoBehaviour of an active object; true if one had it.
		static bool Deliver(GameObject g, string name, object value, bool hasValue)
		{
			bool received = false;
			if (!g.m_Destroyed && g.activeInHierarchy)
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.m_Destroyed && CallWithValue(mb, name, value, hasValue)) received = true;
				}
			return received;
		}

		internal static void BroadcastMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			List<GameObject> all = new List<GameObject>();
			Subtree(go, all);
			bool received = false;
			foreach (GameObject g in all)
				if (Deliver(g, name, value, hasValue)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + name + " has no receiver!");
		}

		internal static void SendMessageUpwards(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = go.transform; t != null; t = t.m_Parent)
				if (Deliver(t.m_GameObject, name, value, hasValue)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessageUpwards " + name + " has no receiver!");
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
		{
			s_Invokes.Add(new InvokeEntry { target = mb, method = method, time = Time.time + time, repeat = repeat, seq = ++s_InvokeSeq });
		}

		internal static void CancelInvokes(MonoBehaviour mb, string method)
		{
			s_Invokes.RemoveAll(e => e.target == (object)mb && (method == null || e.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour mb, string method)
		{
			return s_Invokes.Exists(e => e.target == (object)mb && (method == null || e.method == method));
		}

		static void RunInvokes()
		{
			for (int guard = 0; guard < 10000; guard++)
			{
				InvokeEntry next = null;
				foreach (InvokeEntry e in s_Invokes)
					if (e.time <= s_Time + 1e-6 && (next == null || e.time < next.time || (e.time == next.time && e.seq < next.seq))) next = e;
				if (next == null) return;
				if (next.target.m_Destroyed) { s_Invokes.Remove(next); continue; }
				if (next.repeat > 0f) next.time += next.repeat;
				else if (next.repeat < 0f) s_Invokes.Remove(next);
				else next.time = s_Time + 1e-3;
				MethodInfo m = null;
				foreach (MethodInfo k in FindMethods(next.target.GetType(), next.method))
					if (k.GetParameters().Length == 0) { m = k; break; }
				if (m == null) Debug.LogError("Trying to Invoke method: " + next.target.GetType().Name + "." + next.method + " couldn't be called.");
				else CallMethod(next.target, m, null);
			}
		}
	}
}
