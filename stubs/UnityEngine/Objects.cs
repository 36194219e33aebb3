// Stand-in for the Unity engine: objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!Alive(a) && !Alive(b)); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }

		/// <summary>
		/// Only a GameObject is destroyed here, and at once; Unity also removes a single component
		/// and waits until the frame ends.
		/// </summary>
		public static void Destroy(Object o)
		{
			GameObject go = o as GameObject;
			if (go == null || go.destroyed)
				return;
			go.destroyed = true;
			Host.objects.Remove(go);
			Host.kept.Remove(go);
			foreach (Component c in go.components)
				c.destroyed = true;
			foreach (MonoBehaviour c in go.components.OfType<MonoBehaviour>())
				Host.Call(c, "OnDisable");
			foreach (MonoBehaviour c in go.components.OfType<MonoBehaviour>())
				Host.Call(c, "OnDestroy");
			foreach (Transform child in go.transform.Cast<Transform>().ToList())
				Destroy(child.gameObject);
		}

		public static void DontDestroyOnLoad(Object o)
		{
			Host.kept.Add((GameObject)o);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			Host.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public static GameObject Find(string name)
		{
			return Host.objects.FirstOrDefault(o => o.name == name);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(r.type.IsInstanceOfType))
					AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			// Awake here runs at the next Host.Step, not inside AddComponent as in Unity.
			if (c is MonoBehaviour)
				Host.pending.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		/// <summary>
		/// A message no component handles does nothing here, where Unity by default logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour c in components.OfType<MonoBehaviour>().ToList())
				Host.Call(c, methodName, value == null ? new object[0] : new[] { value });
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			foreach (Transform child in transform)
				if (found == null)
					found = child.GetComponentInChildren<T>();
			return found;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class Transform : Component, IEnumerable
	{
		Transform m_parent;
		readonly List<Transform> m_children = new List<Transform>();
		public Vector3 localPosition;
		Quaternion m_localRotation = Quaternion.identity;

		public Transform parent {
			get { return m_parent; }
			set {
				Vector3 p = position;
				if (m_parent != null)
					m_parent.m_children.Remove(this);
				m_parent = value;
				if (value != null)
					value.m_children.Add(this);
				position = p;
			}
		}

		public Vector3 position {
			get { return m_parent == null ? localPosition : m_parent.position + m_parent.rotation * localPosition; }
			set { localPosition = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position); }
		}

		public Quaternion rotation {
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public void Rotate(Vector3 eulers)
		{
			m_localRotation = m_localRotation * Quaternion.Euler(eulers);
		}

		public IEnumerator GetEnumerator()
		{
			return m_children.ToList().GetEnumerator();
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
}
