// Stand-in for the Unity engine: Object (a destroyed object equals null), Component and Behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private string _name;
		internal bool _destroyed;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		public static bool operator ==(Object pA, Object pB)
		{
			bool aNull = (object)pA == null || pA._destroyed;
			bool bNull = (object)pB == null || pB._destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(pA, pB);
		}

		public static bool operator !=(Object pA, Object pB) { return !(pA == pB); }
		public static implicit operator bool(Object pObject) { return pObject != null; }
		/// <summary>
		/// Reference identity only, so a destroyed object's Equals(null) is false here, while
		/// Unity's Equals, like ==, treats a destroyed object as null.
		/// </summary>
		public override bool Equals(object pOther) { return ReferenceEquals(this, pOther); }
		public override int GetHashCode() { return base.GetHashCode(); }

		// Copies a GameObject, or a component with its GameObject, and the subtree below.
		public static Object Instantiate(Object pOriginal) { return Cloner.Clone(pOriginal); }

		// At the end of the frame: OnDisable, children before their parent.
		public static void Destroy(Object pObject)
		{
			if (pObject != null)
			{
				Host._pendingDestroy.Add(pObject);
			}
		}

		public static void DontDestroyOnLoad(Object pObject)
		{
			Component c = pObject as Component;
			GameObject g = c != null ? c.gameObject : pObject as GameObject;
			// Any GameObject is marked here, child or root; Unity keeps only root objects and
			// warns when it is given a child.
			if (g != null)
			{
				g._keep = true;
			}
		}

		public static Object FindObjectOfType(Type pType)
		{
			Object[] all = FindObjectsOfType(pType);
			return all.Length > 0 ? all[0] : null;
		}

		// Components of that type on active scene objects.
		public static Object[] FindObjectsOfType(Type pType)
		{
			List<Object> found = new List<Object>();
			foreach (Component c in Host._all)
			{
				if (pType.IsInstanceOfType(c) && c.gameObject._active)
				{
					found.Add(c);
				}
			}
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Camera camera { get { return gameObject.camera; } }
		public Animation animation { get { return gameObject.animation; } }
		public AudioSource audio { get { return gameObject.audio; } }

		public bool CompareTag(string pTag) { return gameObject.CompareTag(pTag); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string pName, object pValue) { gameObject.SendMessage(pName, pValue); }

		// Sends Awake, OnEnable and OnDisable as the object's state asks (MonoBehaviour).
		internal virtual void Refresh() { }
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				_enabled = value;
				Refresh();
			}
		}
	}
}
