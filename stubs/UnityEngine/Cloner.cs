// Stand-in for Unity's serializer (Unity 4): Instantiate's deep copy and the filling of null serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const int MaxDepth = 7;
		static Dictionary<Type, FieldInfo[]> s_Serialized = new Dictionary<Type, FieldInfo[]>();
		static Dictionary<Type, FieldInfo[]> s_EngineFields = new Dictionary<Type, FieldInfo[]>();
		static MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Instantiate(Object original, bool placed, Vector3 pos, Quaternion rot)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			if (srcGo == null && original is Component) srcGo = ((Component)original).m_GameObject;
			if (srcGo == null) return CloneObject(original);

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> srcComps = new List<Component>();
			GameObject root = CopyTree(srcGo, null, map, srcComps);
			root.name = srcGo.name + "(Clone)";
			Transform st = srcGo.m_Transform, rt = root.m_Transform;
			rt.m_LocalPosition = placed ? pos : st.position;
			rt.m_LocalRotation = placed ? rot : st.rotation;
			rt.m_LocalScale = st.m_LocalScale;

			List<Component> created = new List<Component>();
			foreach (Component sc in srcComps)
			{
				Component dc = (Component)map[sc];
				if (sc is MonoBehaviour) CopySerialized(sc, dc, sc.GetType(), map, 0);
				else CopyEngineFields(sc, dc, map);
				if (sc is Behaviour) ((Behaviour)dc).m_Enabled = ((Behaviour)sc).m_Enabled;
				dc.AfterClone(sc);
				created.Add(dc);
			}
			Engine.Created(created);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> srcComps)
		{
			GameObject dst = new GameObject(src.name);
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.layer = src.layer;
			dst.tag = src.tag;
			Transform st = src.m_Transform, dt = dst.m_Transform;
			dt.m_LocalPosition = st.m_LocalPosition;
			dt.m_LocalRotation = st.m_LocalRotation;
			dt.m_LocalScale = st.m_LocalScale;
			if (parent != null) { dt.m_Parent = parent; parent.m_Children.Add(dt); }
			map[src] = dst;
			map[st] = dt;
			foreach (Component sc in src.m_Components)
			{
				if (sc is Transform || sc.m_Destroyed) continue;
				Component dc = (Component)Activator.CreateInstance(sc.GetType(), true);
				Engine.Attach(dst, dc);
				map[sc] = dc;
				srcComps.Add(sc);
			}
			foreach (Transform c in st.m_Children) CopyTree(c.m_GameObject, dt, map, srcComps);
			return dst;
		}

		// a non-GameObject asset (material, texture ...): a shallow copy with its own identity
		static Object CloneObject(Object original)
		{
			Object copy = (Object)s_MemberwiseClone.Invoke(original, null);
			copy.InitCopy();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static bool IsEngineType(Type t) { return t.Namespace == "UnityEngine"; }

		internal static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElementType(t.GetGenericArguments()[0]);
			if (t.IsValueType) return IsEngineType(t) || t.IsDefined(typeof(SerializableAttribute), false);
			return IsSerializableClass(t);
		}

		static bool IsElementType(Type t)
		{
			if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))) return false;
			return IsSerializableType(t);
		}

		static bool IsSerializableClass(Type t)
		{
			if (!t.IsClass || t.IsAbstract || t.IsGenericType || typeof(Object).IsAssignableFrom(t)) return false;
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		static FieldInfo[] SerializedFields(Type t)
		{
			FieldInfo[] found;
			if (s_Serialized.TryGetValue(t, out found)) return found;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type k = t; k != null && k != typeof(MonoBehaviour) && k != typeof(object); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (IsSerializableType(f.FieldType)) list.Add(f);
				}
			found = list.ToArray();
			s_Serialized[t] = found;
			return found;
		}

		static object NewInstance(Type t)
		{
			if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return RuntimeHelpers.GetUninitializedObject(t);
		}

		// the value Unity's serializer gives a null field
		static object EmptyValue(Type t, int depth)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			if (IsSerializableClass(t) && depth < MaxDepth)
			{
				object o = NewInstance(t);
				FillNulls(o, t, depth + 1);
				return o;
			}
			return null;
		}

		internal static void FillNulls(object obj, Type t, int depth)
		{
			if (depth > MaxDepth) return;
			foreach (FieldInfo f in SerializedFields(t))
			{
				object v = f.GetValue(obj);
				if (v == null) { f.SetValue(obj, EmptyValue(f.FieldType, depth)); continue; }
				if (IsSerializableClass(f.FieldType)) { FillNulls(v, v.GetType(), depth + 1); continue; }
				IList list = v as IList;
				if (list == null) continue;
				Type et = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
				if (!IsSerializableClass(et) && et != typeof(string)) continue;
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] == null) list[i] = EmptyValue(et, depth);
					else if (et != typeof(string)) FillNulls(list[i], list[i].GetType(), depth + 1);
				}
			}
		}

		static void CopySerialized(object src, object dst, Type t, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(t))
				f.SetValue(dst, CopyValue(f.FieldType, f.GetValue(src), map, depth));
		}

		static object CopyValue(Type t, object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return EmptyValue(t, depth);
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			if (t.IsArray)
			{
				Array a = (Array)v;
				Type et = t.GetElementType();
				Array copy = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(et, a.GetValue(i), map, depth), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)v;
				Type et = t.GetGenericArguments()[0];
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object e in l) copy.Add(CopyValue(et, e, map, depth));
				return copy;
			}
			if (IsSerializableClass(t))
			{
				if (depth >= MaxDepth) return null;
				if (IsEngineType(t)) return DeepCopy(v, map);
				object copy = NewInstance(v.GetType());
				CopySerialized(v, copy, v.GetType(), map, depth + 1);
				return copy;
			}
			return v;
		}

		// engine components and engine value classes: every field, containers duplicated
		static void CopyEngineFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in EngineFields(src.GetType()))
				f.SetValue(dst, DeepValue(f.GetValue(src), map));
		}

		static FieldInfo[] EngineFields(Type t)
		{
			FieldInfo[] found;
			if (s_EngineFields.TryGetValue(t, out found)) return found;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type k = t; k != null && k != typeof(Component) && k != typeof(Behaviour) && k != typeof(Object) && k != typeof(object); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly) list.Add(f);
			found = list.ToArray();
			s_EngineFields[t] = found;
			return found;
		}

		static object DeepCopy(object v, Dictionary<Object, Object> map)
		{
			object copy = s_MemberwiseClone.Invoke(v, null);
			for (Type k = v.GetType(); k != null && k != typeof(object); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(copy, DeepValue(f.GetValue(v), map));
			return copy;
		}

		static object DeepValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Array a = v as Array;
			if (a != null && a.Rank == 1)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(DeepValue(a.GetValue(i), map), i);
				return copy;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) copy.Add(DeepValue(e, map));
				return copy;
			}
			if (t.IsClass && IsEngineType(t) && !(v is Delegate)) return DeepCopy(v, map);
			return v;
		}
	}
}
