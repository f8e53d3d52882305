// Stand-in for the Unity engine: GameObject, with Unity 3.x activity (`active` per object).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _active = true;
		internal bool _prefab;
		internal bool _keep;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string pName)
		{
			name = pName;
			Host._objects.Add(this);
			transform = new Transform();
			Attach(transform);
		}

		public Transform transform { get; private set; }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public bool active
		{
			get { return _active; }
			set
			{
				_active = value;
				foreach (Component c in _components.ToArray())
				{
					c.Refresh();
				}
			}
		}

		public void SetActiveRecursively(bool pState)
		{
			List<GameObject> tree = new List<GameObject> { this };
			for (int i = 0; i < tree.Count; i++)
			{
				tree[i]._active = pState;
				foreach (Transform child in tree[i].transform._children)
				{
					tree.Add(child.gameObject);
				}
			}
			// Messages only once the whole subtree has its state, so an OnEnable sees its children active.
			foreach (GameObject g in tree)
			{
				g.active = pState;
			}
		}

		public bool CompareTag(string pTag) { return tag == pTag; }

		// On an active object outside a scene builder, Awake and OnEnable run at once.
		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			Attach(c);
			c.Refresh();
			return c;
		}

		internal void Attach(Component pComponent)
		{
			pComponent.gameObject = this;
			_components.Add(pComponent);
			if (!_prefab)
			{
				Host._all.Add(pComponent);
			}
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in _components)
			{
				if (c is T)
				{
					return (T)c;
				}
			}
			return null;
		}

		// The object itself and its children, depth first; only active objects count.
		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		private void Collect<T>(List<T> pFound) where T : Component
		{
			if (_active)
			{
				foreach (Component c in _components)
				{
					if (c is T)
					{
						pFound.Add((T)c);
					}
				}
			}
			foreach (Transform child in transform._children)
			{
				child.gameObject.Collect(pFound);
			}
		}

		// The first active scene object of that name.
		public static GameObject Find(string pName)
		{
			foreach (GameObject g in Host._objects)
			{
				if (g._active && g.name == pName)
				{
					return g;
				}
			}
			return null;
		}

		public void SendMessage(string pName, object pValue)
		{
			Host.SendAll(this, pName, pValue, true);
		}
	}
}
