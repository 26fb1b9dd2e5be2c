// Stand-in for UnityEngine.GameObject, Component, Behaviour, MonoBehaviour and Transform (the Unity
// engine is not on this machine). A GameObject holds its components and, through its Transform,
// its children; components are found by type or by class name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		public int layer;
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool live)
		{
			this.name = name;
			inScene = live;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (live) Engine.scene.Add(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (inScene && c is MonoBehaviour mb) Engine.Awake(mb);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed) return t;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}

		/// <summary>This object's components of type T, then its children's, depth first.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var list = new List<T>();
			Collect(this, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list) where T : Component
		{
			foreach (Component c in go.components)
				if (c is T t) list.Add(t);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, list);
		}

		/// <summary>The live object of that name in the scene, or null.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.scene)
				if (go.name == name && !go.destroyed) return go;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	public sealed class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		/// <summary>Euler angles in degrees.</summary>
		public Vector3 eulerAngles;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParentInternal(value); }
		}

		internal void SetParentInternal(Transform p)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p != null) p.children.Add(this);
		}

		/// <summary>Turns by these euler angles. There is no rotation of the axes: world and self are alike.</summary>
		public void Rotate(Vector3 eulers, Space relativeTo) { eulerAngles = eulerAngles + eulers; }

		/// <summary>Moves by this offset. There is no rotation of the axes: world and self are alike.</summary>
		public void Translate(Vector3 translation, Space relativeTo) { position = position + translation; }

		/// <summary>The direct child of that name, or null.</summary>
		public Transform Find(string n)
		{
			foreach (Transform child in children)
				if (child.gameObject.name == n) return child;
			return null;
		}
	}
}
