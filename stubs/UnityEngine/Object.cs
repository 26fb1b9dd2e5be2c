// Stand-in for UnityEngine.Object (the Unity engine is not on this machine).
// Objects have a name, compare equal to null once destroyed, and Instantiate copies a GameObject
// tree the way Unity copies a prefab: every component anew, with its serialized fields copied.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed;
			bool bn = ReferenceEquals(b, null) || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ob && this == ob; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T copy = Instantiate(original);
			if (copy is GameObject go) go.transform.position = position;
			return copy;
		}

		public static Object Instantiate(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject go) return CloneTree(go);
			// Other assets (clips) are shared data: a copy keeps the name.
			return original;
		}

		/// <summary>Marks the object destroyed; a GameObject takes its children and components with it at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (obj == null) return;
			Engine.pendingDestroy.Add(obj);
		}

		internal void DestroyNow()
		{
			if (destroyed) return;
			destroyed = true;
			if (this is GameObject go)
			{
				foreach (Component c in go.components) c.DestroyNow();
				foreach (Transform child in go.transform.children.ToArray()) child.gameObject.DestroyNow();
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				Engine.scene.Remove(go);
			}
		}

		// Unity copies a prefab by making every component anew (so field initializers run) and
		// copying its serialized fields; references into the copied tree point at the copies.
		static GameObject CloneTree(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			GameObject root = CopyObjects(original, null, map);
			foreach (var pair in map)
				if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
			bool live = root.inScene;
			if (live)
				foreach (var pair in map)
					if (pair.Value is MonoBehaviour mb) Engine.Awake(mb);
			return root;
		}

		static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var dst = new GameObject(src.name, parent == null || parent.gameObject.inScene);
			dst.name = parent == null ? src.name + "(Clone)" : src.name;
			dst.layer = src.layer;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localScale = src.transform.localScale;
			dst.transform.position = src.transform.position;
			if (parent != null) dst.transform.SetParentInternal(parent);
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = dst;
				dst.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children)
				CopyObjects(child.gameObject, dst.transform, map);
			return dst;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			bool engine = src.GetType().Namespace == "UnityEngine";
			for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!engine && !f.IsPublic) continue;
					if (f.IsNotSerialized) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a)
			{
				var copy = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			Type t = v.GetType();
			if (t.IsClass && t != typeof(string) && t.IsSerializable)
			{
				object copy = Activator.CreateInstance(t, true);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
					f.SetValue(copy, CopyValue(f.GetValue(v), map));
				return copy;
			}
			return v;
		}
	}
}
