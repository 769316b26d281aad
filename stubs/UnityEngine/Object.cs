// Stand-in for Unity's Object, GameObject, Component, Behaviour and Transform (scene hierarchy and lookup).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Scene objects: a GameObject owns its component list with its Transform first and registers
	/// itself with EngineDriver when constructed, Transform links parents to children, and
	/// activation, enabling, reparenting, creation and destruction are handed to EngineDriver.
	/// Equality treats a destroyed object as equal to null, as Unity's does.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type t) { m_Type0 = t; }
	}

	public class Object
	{
		internal bool destroyed, destroying;
		string objectName = "";

		internal Object CloneRaw() { return (Object)MemberwiseClone(); }

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aa = Alive(a), ba = Alive(b);
			if (!aa || !ba) return aa == ba;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>
		/// Only the position is passed on; Unity would also apply the rotation to the copy.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return EngineDriver.Instantiate(original, position); }
		public static T Instantiate<T>(T original) where T : Object { return (T)EngineDriver.Instantiate(original, null); }
		public static void Destroy(Object obj) { EngineDriver.QueueDestroy(obj, 0); }
		public static void Destroy(Object obj, float t) { EngineDriver.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { EngineDriver.DestroyNow(obj); }
		/// <summary>
		/// Does nothing in this stub, whereas Unity marks the object to survive scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool prefabRoot;
		readonly Transform m_transform;
		bool m_active = true;

		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.go = this;
			components.Add(m_transform);
			EngineDriver.Register(this);
		}

		public override string name { get; set; }
		public Transform transform { get { return m_transform; } }
		/// <summary>
		/// Any string is accepted as a tag here, whereas Unity throws for a tag not defined in its
		/// tag manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; !ReferenceEquals(t, null); t = t.parentT)
					if (!t.go.m_active) return false;
				return true;
			}
		}
		internal bool isPrefab
		{
			get
			{
				for (Transform t = m_transform; !ReferenceEquals(t, null); t = t.parentT)
					if (t.go.prefabRoot) return true;
				return false;
			}
		}
		internal void SetActiveRaw(bool value) { m_active = value; }

		public void SetActive(bool value)
		{
			if (m_active == value || destroyed) return;
			m_active = value;
			EngineDriver.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return EngineDriver.AddComponent(this, type); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			foreach (Component c in EngineDriver.TreeComponents(this, includeInactive))
				if (c is T t) list.Add(t);
			return list.ToArray();
		}

		public void SendMessage(string methodName) { EngineDriver.SendMessage(this, methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) { EngineDriver.SendMessage(this, methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { EngineDriver.SendMessage(this, methodName, null, options); }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.transform; } }
		public override string name { get { return go == null ? "" : go.name; } set { if (go != null) go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (this is MonoBehaviour mb && !destroyed) EngineDriver.RefreshBehaviour(mb);
			}
		}
	}

	/// <summary>Position only: world = parent's world + local (rotation and scale do not transform children).</summary>
	public sealed class Transform : Component, IEnumerable<Transform>
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 local, scale = Vector3.one;

		public Vector3 localPosition { get { return local; } set { local = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }

		public Vector3 position
		{
			get { return ReferenceEquals(parentT, null) ? localPosition : parentT.position + localPosition; }
			set { localPosition = ReferenceEquals(parentT, null) ? value : value - parentT.position; }
		}

		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (ReferenceEquals(newParent, null) == false && newParent.destroyed) newParent = null;
			if (ReferenceEquals(parentT, newParent)) return;
			for (Transform t = newParent; !ReferenceEquals(t, null); t = t.parentT)
				if (ReferenceEquals(t, this)) return; // would make a cycle
			Vector3 world = position;
			if (!ReferenceEquals(parentT, null)) parentT.children.Remove(this);
			parentT = newParent;
			if (!ReferenceEquals(newParent, null)) newParent.children.Add(this);
			if (worldPositionStays) position = world;
			EngineDriver.RefreshTree(go);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform Find(string n)
		{
			Transform cur = this;
			foreach (string part in n.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in cur.children)
					if (c.go.name == part) { found = c; break; }
				if (found == null) return null;
				cur = found;
			}
			return cur;
		}
		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; !ReferenceEquals(t, null); t = t.parentT)
				if (ReferenceEquals(t, p)) return true;
			return false;
		}
		public IEnumerator<Transform> GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
