// Stand-in for the Unity engine: the host that runs frames (Host), with Time, Input and Application.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	// What the example program and the tests drive: scenes, frames, input, prefabs, reset.
	public static class Host
	{
		internal class Invocation
		{
			public MonoBehaviour owner;
			public string name;
			public float due;
		}

		private const float FixedStep = 0.02f;

		// Scene objects and their components, in creation order; prefabs are in neither.
		internal static readonly List<GameObject> _objects = new List<GameObject>();
		internal static readonly List<Component> _all = new List<Component>();
		internal static readonly List<Object> _pendingDestroy = new List<Object>();
		internal static readonly List<Invocation> _invokes = new List<Invocation>();
		internal static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		internal static bool _building;

		private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		private static string _pendingLoad;
		private static readonly List<AsyncOperation> _pendingOperations = new List<AsyncOperation>();
		private static float _fixedTime;

		public static string loadedScene { get; private set; }
		public static bool quitRequested { get; internal set; }

		public static Vector3 acceleration { get; set; }
		public static int touchCount { get; set; }
		public static bool mouseButton { get; set; }
		public static Vector3 mousePosition { get; set; }
		public static TouchScreenKeyboard keyboard { get { return TouchScreenKeyboard.lastOpened; } }

		public static IEnumerable<GameObject> SceneObjects { get { return _objects.ToList(); } }

		public static void RegisterScene(string pName, Action pBuilder) { _scenes[pName] = pBuilder; }

		// Destroys the objects that DontDestroyOnLoad does not keep, runs the builder, then gives the
		// new objects Awake and OnEnable in creation order.
		public static void LoadScene(string pName)
		{
			Action builder;
			if (!_scenes.TryGetValue(pName, out builder))
			{
				Debug.LogError("Level '" + pName + "' couldn't be loaded: it is not registered");
				return;
			}
			FlushDestroys();
			foreach (GameObject g in _objects.ToArray())
			{
				if (g.transform.parent == null && !g._keep)
				{
					DestroyNow(g);
				}
			}
			loadedScene = pName;
			_building = true;
			try
			{
				builder();
			}
			finally
			{
				_building = false;
			}
			RefreshAll();
		}

		internal static void RequestLoad(string pName, AsyncOperation pOperation)
		{
			if (!_scenes.ContainsKey(pName))
			{
				Debug.LogError("Level '" + pName + "' couldn't be loaded: it is not registered");
				pOperation.isDone = true;
				return;
			}
			_pendingLoad = pName;
			_pendingOperations.Add(pOperation);
		}

		// One frame: fixed steps (FixedUpdate, physics), Start, Update, Invoke, coroutines,
		// LateUpdate, OnGUI, end-of-frame coroutines, destroys, then a requested scene load.
		public static void Step(float pDeltaTime)
		{
			Time.frameCount++;
			Input.NextFrame();
			Time.realtimeSinceStartup += pDeltaTime;
			float delta = pDeltaTime * Time.timeScale;
			Time.time += delta;
			RunStarts();
			for (_fixedTime += delta; _fixedTime >= FixedStep - 1e-5f; _fixedTime -= FixedStep)
			{
				Time.deltaTime = FixedStep;
				Broadcast("FixedUpdate");
				Physics.Simulate(FixedStep);
			}
			Time.deltaTime = delta;
			RunStarts();
			Broadcast("Update");
			foreach (Invocation i in _invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList())
			{
				if (_invokes.Remove(i) && i.owner != null)
				{
					if (MonoBehaviour.Method(i.owner.GetType(), i.name, 0) == null)
					{
						Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
					}
					MonoBehaviour.Message(i.owner, i.name);
				}
			}
			RunCoroutines(false);
			Broadcast("LateUpdate");
			Broadcast("OnGUI");
			RunCoroutines(true);
			FlushDestroys();
			if (_pendingLoad != null)
			{
				string name = _pendingLoad;
				_pendingLoad = null;
				LoadScene(name);
				_pendingOperations.ForEach(o => o.isDone = true);
				_pendingOperations.Clear();
			}
		}

		// GetKeyUp(pKey) is true during the next frame only.
		public static void PressKey(KeyCode pKey) { Input._pressed.Add(pKey); }

		// Sends OnMouseUpAsButton to the target's enabled behaviours now.
		public static void Tap(GameObject pTarget) { SendAll(pTarget, "OnMouseUpAsButton", null, false); }

		public static void Pause(bool pPaused)
		{
			foreach (MonoBehaviour b in _all.OfType<MonoBehaviour>().ToList())
			{
				if (b._live)
				{
					MonoBehaviour.Message(b, "OnApplicationPause", pPaused, true);
					MonoBehaviour.Message(b, "OnApplicationFocus", !pPaused, true);
				}
			}
		}

		// Takes pRoot and its subtree out of the scene: it gets no messages, nothing finds it, and
		// Object.Instantiate makes live copies of it.
		public static void MakePrefab(GameObject pRoot)
		{
			pRoot._prefab = true;
			_objects.Remove(pRoot);
			foreach (Component c in pRoot._components)
			{
				_all.Remove(c);
				c.Refresh();
			}
			foreach (Transform child in pRoot.transform._children)
			{
				MakePrefab(child.gameObject);
			}
		}

		public static AudioClip MakeClip(string pName, float pLength) { return new AudioClip(pName, pLength); }

		// Destroys everything, kept objects too, and clears scenes, input, time, PlayerPrefs (in memory).
		public static void Reset()
		{
			_pendingDestroy.Clear();
			foreach (GameObject g in _objects.ToArray())
			{
				if (g.transform.parent == null)
				{
					DestroyNow(g);
				}
			}
			_objects.Clear();
			_all.Clear();
			_invokes.Clear();
			_coroutines.Clear();
			_scenes.Clear();
			_pendingLoad = null;
			_pendingOperations.Clear();
			loadedScene = null;
			quitRequested = false;
			acceleration = mousePosition = Vector3.zero;
			touchCount = 0;
			mouseButton = false;
			Input.Reset();
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = _fixedTime = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
			Physics.Reset();
			TouchScreenKeyboard.lastOpened = null;
			PlayerPrefs.ResetForHost();
		}

		// Awake and OnEnable for whatever is due, in creation order.
		internal static void RefreshAll()
		{
			foreach (Component c in _all.ToArray())
			{
				c.Refresh();
			}
		}

		// A message to the enabled behaviours of an active object.
		internal static void SendAll(GameObject pTarget, string pName, object pArg, bool pHasArg)
		{
			foreach (Component c in pTarget._components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b._live)
				{
					MonoBehaviour.Message(b, pName, pArg, pHasArg);
				}
			}
		}

		private static void RunStarts()
		{
			foreach (MonoBehaviour b in _all.OfType<MonoBehaviour>().ToList())
			{
				if (b._live && !b._started)
				{
					b._started = true;
					MonoBehaviour.Message(b, "Start");
				}
			}
		}

		private static void Broadcast(string pName)
		{
			// Only behaviours live when the pass begins: one switched on during it waits for the next frame.
			foreach (MonoBehaviour b in _all.OfType<MonoBehaviour>().Where(b => b._live && b._started).ToList())
			{
				if (b._live)
				{
					MonoBehaviour.Message(b, pName);
				}
			}
		}

		private static void RunCoroutines(bool pEndOfFrame)
		{
			foreach (Coroutine c in _coroutines.ToList())
			{
				c._done |= c._owner == null;
				if (!c._done && c.Ready(pEndOfFrame))
				{
					c.Advance();
				}
			}
			_coroutines.RemoveAll(c => c._done);
		}

		private static void FlushDestroys()
		{
			while (_pendingDestroy.Count > 0)
			{
				Object[] list = _pendingDestroy.ToArray();
				_pendingDestroy.Clear();
				foreach (Object o in list)
				{
					DestroyNow(o);
				}
			}
		}

		// OnDisable for a GameObject's subtree, children before their parent, or for a single component.
		private static void DestroyNow(Object pObject)
		{
			if (pObject._destroyed)
			{
				return;
			}
			GameObject root = pObject as GameObject;
			List<Object> objects = new List<Object> { pObject };
			List<Component> components = new List<Component>();
			if (root != null)
			{
				Subtree(root, objects, components);
			}
			else if (pObject is Component)
			{
				components.Add((Component)pObject);
			}
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>())
			{
				if (b._live)
				{
					b._live = false;
					MonoBehaviour.Message(b, "OnDisable");
				}
			}
			foreach (Component c in components)
			{
				c._destroyed = true;
				c.gameObject._components.Remove(c);
				_all.Remove(c);
			}
			if (root != null)
			{
				root.transform.SetParent(null);
			}
			objects.ForEach(o => o._destroyed = true);
			_objects.RemoveAll(g => g._destroyed);
		}

		private static void Subtree(GameObject pObject, List<Object> pObjects, List<Component> pComponents)
		{
			pObjects.Add(pObject);
			foreach (Transform child in pObject.transform._children)
			{
				Subtree(child.gameObject, pObjects, pComponents);
			}
			pComponents.AddRange(pObject._components);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// In this stub it moves on only by the delta given to Host.Step, so it follows simulated
		/// frames and not the wall clock that Unity reads.
		/// </summary>
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static int frameCount { get; internal set; }
	}

	// What the host set for the frame.
	public static class Input
	{
		internal static readonly HashSet<KeyCode> _pressed = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> _up = new HashSet<KeyCode>();
		private static bool _mouse;
		private static bool _mouseUp;

		public static Vector3 acceleration { get { return Host.acceleration; } }
		public static int touchCount { get { return Host.touchCount; } }
		public static Vector3 mousePosition { get { return Host.mousePosition; } }

		/// <summary>
		/// In this stub only button 0 is ever reported, taken from the host's single mouse flag; in
		/// Unity, buttons 1 and 2 report their own state too.
		/// </summary>
		public static bool GetMouseButton(int pButton) { return pButton == 0 && _mouse; }
		public static bool GetMouseButtonUp(int pButton) { return pButton == 0 && _mouseUp; }
		public static bool GetKeyUp(KeyCode pKey) { return _up.Contains(pKey); }

		internal static void NextFrame()
		{
			_up.Clear();
			_up.UnionWith(_pressed);
			_pressed.Clear();
			_mouseUp = _mouse && !Host.mouseButton;
			_mouse = Host.mouseButton;
		}

		internal static void Reset()
		{
			_pressed.Clear();
			_up.Clear();
			_mouse = _mouseUp = false;
		}
	}

	public static class Application
	{
		public static SystemLanguage systemLanguage
		{
			get
			{
				// This stub maps just five languages from the current UI culture and gives Unknown
				// for any other, while Unity reports many more languages from the device.
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "en": return SystemLanguage.English;
					case "es": return SystemLanguage.Spanish;
					case "it": return SystemLanguage.Italian;
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		// At the end of the frame.
		public static void LoadLevel(string pName) { Host.RequestLoad(pName, new AsyncOperation()); }

		public static AsyncOperation LoadLevelAsync(string pName)
		{
			AsyncOperation operation = new AsyncOperation();
			Host.RequestLoad(pName, operation);
			return operation;
		}

		/// <summary>
		/// In this stub Quit only raises a flag for the host to read; in a Unity player it closes
		/// the application.
		/// </summary>
		public static void Quit() { Host.quitRequested = true; }
	}
}
