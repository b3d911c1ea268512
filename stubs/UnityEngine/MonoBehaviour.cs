// Stand-in for UnityEngine.MonoBehaviour (Unity 4): Invoke by name and coroutines.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;

		public bool useGUILayout { get; set; } = true;

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }
		public bool IsInvoking() { return Engine.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			foreach (MethodInfo m in Engine.FindMethods(GetType(), methodName))
			{
				int n = m.GetParameters().Length;
				if (n > 1 || (n == 1 && value == null) || (n == 0 && value != null)) continue;
				object r;
				try { r = m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, n == 0 ? null : new object[] { value }, null); }
				catch (System.Exception e) { Engine.LogException(e); return null; }
				return Engine.StartCoroutine(this, r as IEnumerator, methodName);
			}
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }

		public static void print(object message) { Debug.Log(message); }
	}
}
