// Stand-in for the Unity engine's Object (identity, Destroy, Instantiate, Find), not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int instanceId = ++nextId;
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override int GetHashCode() { return instanceId; }
		public override bool Equals(object o) { return Same(this, o as Object) && (o == null || o is Object); }

		static bool Same(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null), bn = ReferenceEquals(b, null);
			if (an && bn) return true;
			if (bn) return a.destroyed;
			if (an) return b.destroyed;
			return ReferenceEquals(a, b);
		}
		public static bool operator ==(Object a, Object b) { return Same(a, b); }
		public static bool operator !=(Object a, Object b) { return !Same(a, b); }
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!ReferenceEquals(obj, null)) EngineHost.ScheduleDestroy(obj, t);
		}
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go != null) go.keepOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null, null);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation);
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
	}

	// Instantiate: copies a GameObject hierarchy with its components, as Unity's serializer would.
	internal class Cloner
	{
		readonly Dictionary<Object, Object> map = new Dictionary<Object, Object>();

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (ReferenceEquals(original, null)) throw new ArgumentException("The thing you want to instantiate is null.");
			if (original is Material) return new Material((Material)original) { name = original.name + "(Clone)" };
			// An Object that is not a Material, GameObject or Component throws
			// InvalidCastException on this cast, unlike Unity, which can instantiate other Objects
			// such as ScriptableObject assets.
			GameObject root = original as GameObject ?? ((Component)original).gameObject;
			Cloner c = new Cloner();
			GameObject copy = c.CopyObject(root, null);
			c.CopyFields();
			copy.name = root.name + "(Clone)";
			Transform t = copy.transform;
			t.SetLocal(position ?? root.transform.position, rotation ?? root.transform.rotation, root.transform.localScale);
			EngineHost.ActivateTree(copy);
			return c.map[original];
		}

		GameObject CopyObject(GameObject src, Transform parent)
		{
			GameObject dst = new GameObject(src.name, false);
			dst.activeFlag = src.activeFlag;
			dst.layer = src.layer;
			map[src] = dst;
			foreach (Component sc in src.components)
			{
				if (sc.destroyed) continue;
				Component dc = (Component)Activator.CreateInstance(sc.GetType(), true);
				dc.owner = dst;
				dst.components.Add(dc);
				if (dc is Transform) dst.tf = (Transform)dc;
				map[sc] = dc;
			}
			Transform st = src.transform;
			dst.tf.SetLocal(st.localPosition, st.localRotation, st.localScale);
			if (parent != null) { dst.tf.par = parent; parent.children.Add(dst.tf); }
			foreach (Transform child in st.children.ToArray())
				if (!child.destroyed) CopyObject(child.gameObject, dst.tf);
			return dst;
		}

		void CopyFields()
		{
			foreach (KeyValuePair<Object, Object> p in new List<KeyValuePair<Object, Object>>(map))
			{
				Component sc = p.Key as Component;
				if (sc == null || sc is Transform) continue;
				Component dc = (Component)p.Value;
				if (sc is Behaviour) ((Behaviour)dc).enabledFlag = ((Behaviour)sc).enabledFlag;
				sc.CopyTo(dc);
				for (Type t = sc.GetType(); t != null && !Engine(t); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (IsSerialized(f)) f.SetValue(dc, Value(f.GetValue(sc), 0));
			}
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			if (!f.IsPublic && f.GetCustomAttribute(typeof(SerializeField)) == null) return false;
			return Serializable(f.FieldType, true);
		}

		static bool Serializable(Type t, bool allowCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (Engine(t)) return t.IsValueType || t == typeof(AnimationCurve);
			if (allowCollection && t.IsArray && t.GetArrayRank() == 1) return Serializable(t.GetElementType(), false);
			if (allowCollection && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0], false);
			if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
			return !t.IsAbstract && !t.IsInterface && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false);
		}
		static bool Engine(Type t) { return !t.IsArray && !t.IsGenericType && t.Namespace == "UnityEngine"; }

		// The copy of a serialized value: Objects inside the cloned hierarchy point at their clones.
		object Value(object v, int depth)
		{
			if (v == null) return null;
			if (v is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)v, out mapped) ? mapped : v;
			}
			Type vt = v.GetType();
			if (vt.IsPrimitive || vt.IsEnum || v is string) return v;
			if (v is AnimationCurve) return new AnimationCurve(((AnimationCurve)v).keys);
			if (Engine(vt)) return v;
			if (vt.IsArray)
			{
				Array src = (Array)v;
				Array dst = Array.CreateInstance(vt.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) dst.SetValue(Value(src.GetValue(i), depth), i);
				return dst;
			}
			if (v is IList && vt.IsGenericType)
			{
				IList dst = (IList)Activator.CreateInstance(vt);
				foreach (object o in (IList)v) dst.Add(Value(o, depth));
				return dst;
			}
			if (depth > 7) return null;
			object copy = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(vt, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
			for (Type b = vt; b != null && b != typeof(object); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f)) f.SetValue(copy, Value(f.GetValue(v), depth + 1));
			return copy;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum Space { World = 0, Self = 1 }
}
