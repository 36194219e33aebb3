// Stand-in for the Unity engine: time, input, screen, application, preferences and log.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>
		/// deltaTime is fixed here at timeScale/60, e.g. 1/60 s at scale 1, where Unity measures
		/// each frame.
		/// </summary>
		public static float deltaTime { get { return timeScale / 60f; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime { get { return 1 / 60f; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>Set by the host, and multiTouchEnabled by the scripts; keys, touches and mouse edges last one frame.</summary>
	public static class Input
	{
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static bool mouseWasHeld;

		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration;
		public static Vector3 mousePosition;
		internal static bool mouseHeld;
		public static bool multiTouchEnabled = true;

		public static float GetAxis(string axisName)
		{
			float v;
			// An axis never set gives 0 here, while Unity throws ArgumentException for an axis not
			// set up.
			return axes.TryGetValue(axisName, out v) ? v : 0;
		}

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseHeld && !mouseWasHeld; }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseHeld && mouseWasHeld; }
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
	}

	public static class Application
	{
		internal static string levelToLoad;
		public static string loadedLevelName = string.Empty;

		public static string persistentDataPath {
			get {
				// The path is a temp folder named by process id, unlike Unity's fixed per-app
				// folder.
				string path = Path.Combine(Path.GetTempPath(), "unity-standin", Environment.ProcessId.ToString());
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void LoadLevel(string name) { levelToLoad = name; }

		public static void Quit() { Host.quitRequested = true; }
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static float GetFloat(string key, float defaultValue = 0)
		{
			object v;
			return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetInt(string key, int value) { values[key] = value; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}
}
