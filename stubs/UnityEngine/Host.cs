// Stand-in for the Unity engine: the host's part, which Unity's player does. It steps frames,
// fills [SerializeField] fields as a scene file does, builds scenes that are loaded and feeds input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
		internal static readonly List<Component> pending = new List<Component>();
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static double s_fixedTime;

		public static bool quitRequested;

		/// <summary>Every component of type T in the scene, in the order of their objects.</summary>
		internal static IEnumerable<T> All<T>() { return objects.SelectMany(o => o.components).OfType<T>(); }

		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>Calls a method by name, private and protected too, where the type has it.</summary>
		internal static void Call(Component target, string method, params object[] args)
		{
			for (Type t = target.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(Members).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
				if (m != null)
				{
					m.Invoke(target, args);
					return;
				}
			}
		}

		/// <summary>Sets a field by name, as the scene file does between AddComponent and the next step.</summary>
		public static void Set(Component target, string field, object value)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(field, Members);
				if (f != null)
				{
					f.SetValue(target, value);
					return;
				}
			}
			throw new MissingFieldException(target.GetType().Name, field);
		}

		public static void RegisterScene(string name, Action build) { s_scenes[name] = build; }

		public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }
		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		public static void SetMouse(bool held, Vector3 position) { Input.mouseHeld = held; Input.mousePosition = position; }

		static void Each(string method, params object[] args)
		{
			foreach (GameObject o in objects.ToList())
				foreach (Component c in o.components.ToList())
					if (c is MonoBehaviour && !c.destroyed && ((Behaviour)c).enabled && !pending.Contains(c))
						Call(c, method, args);
		}

		/// <summary>One frame, in Unity's order.</summary>
		public static void Step()
		{
			while (pending.Count > 0)
			{
				List<Component> fresh = pending.ToList();
				foreach (string method in new[] { "Awake", "OnEnable", "Start" })
					foreach (Component c in fresh.Where(c => !c.destroyed))
						Call(c, method);
				pending.RemoveAll(fresh.Contains);
			}
			for (s_fixedTime += Time.deltaTime; s_fixedTime >= Time.fixedDeltaTime; s_fixedTime -= Time.fixedDeltaTime)
			{
				Each("FixedUpdate");
				Physics.Step();
			}
			Each("Update");
			Each("LateUpdate");
			foreach (EventType type in new[] { EventType.Layout, EventType.Repaint })
			{
				Event.current.type = type;
				Each("OnGUI");
			}
			Input.keysDown.Clear();
			Input.touches = new Touch[0];
			Input.mouseWasHeld = Input.mouseHeld;
			if (Application.levelToLoad != null)
			{
				string name = Application.levelToLoad;
				Application.levelToLoad = null;
				foreach (GameObject o in objects.Where(o => !kept.Contains(o)).ToList())
					Object.Destroy(o);
				Application.loadedLevelName = name;
				Action build;
				if (s_scenes.TryGetValue(name, out build))
					build();
			}
		}

		public static void Step(int frames)
		{
			for (int i = 0; i < frames; i++)
				Step();
		}

		/// <summary>An empty world, as at the player's start.</summary>
		public static void Reset()
		{
			foreach (GameObject o in objects.ToList())
				Object.Destroy(o);
			pending.Clear();
			s_scenes.Clear();
			PlayerPrefs.values.Clear();
			Input.keysDown.Clear();
			Input.axes.Clear();
			Input.touches = new Touch[0];
			Input.acceleration = Vector3.zero;
			Input.mouseHeld = Input.mouseWasHeld = false;
			Input.multiTouchEnabled = true;
			Time.timeScale = 1;
			s_fixedTime = 0;
			AudioListener.volume = 1;
			AudioListener.pause = false;
			Application.levelToLoad = null;
			Application.loadedLevelName = string.Empty;
			quitRequested = false;
			Screen.width = 800;
			Screen.height = 480;
			Physics.Reset();
		}
	}
}
