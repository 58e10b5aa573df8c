// Stand-in for Unity's engine: time, input, screen, application, resources, log and random.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get { return (float)(Engine.frameTime * timeScale); } }
		public static float time { get { return (float)Engine.time; } }
		public static float realtimeSinceStartup { get { return (float)Engine.realtime; } }
	}

	public enum KeyCode { None, A, S, Space, Escape, UpArrow, DownArrow }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int fingerId { get; set; }
	}

	public static class Input
	{
		static Dictionary<KeyCode, int> keyFrames = new Dictionary<KeyCode, int>();
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static int touchFrames;
		static Touch touch;

		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 acceleration { get; set; }
		/// <summary>
		/// At most one touch exists in this stub, while Unity reports every finger on the screen.
		/// </summary>
		public static int touchCount { get { return touchFrames > 0 ? 1 : 0; } }
		public static Touch[] touches { get { return touchFrames > 0 ? new[] { touch } : new Touch[0]; } }

		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKey(KeyCode key) { return keyFrames.ContainsKey(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		// the host holds a key for the coming frames: down in the first of them
		public static void holdKey(KeyCode key, int frames) {
			keyFrames[key] = frames;
			keysDown.Add(key);
		}

		// the host's one touch, in screen pixels, for the coming frames
		public static void setTouch(Vector2 position, TouchPhase phase, int frames) {
			touch = new Touch { position = position, deltaPosition = position - touch.position, phase = phase };
			touchFrames = frames;
		}

		internal static void endFrame() {
			keysDown.Clear();
			foreach (KeyCode key in keyFrames.Keys.ToList()) {
				if (--keyFrames[key] <= 0) keyFrames.Remove(key);
			}
			touchFrames--;
		}

		internal static void clear() {
			keyFrames.Clear(); keysDown.Clear();
			touchFrames = 0;
			touch = new Touch();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 here, whatever the window, while Unity reports the real screen or
		/// window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public enum RuntimePlatform { LinuxPlayer }

	public static class Application
	{
		public static string persistentDataPath { get; set; } = ".";
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get { return Engine.sceneName(loadedLevel); } }

		// loads at the end of the frame
		public static void LoadLevel(int index) { Engine.levelToLoad = index; }
		public static void LoadLevel(string name) { LoadLevel(Engine.sceneIndex(name)); }
		public static void Quit() { Engine.quitRequested = true; }
	}

	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance) {
			Engine.prefabs.TryGetValue(path, out GameObject prefab);
			return prefab;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		static int seedValue;

		public static int seed { get { return seedValue; } set { seedValue = value; random = new System.Random(value); } }
		/// <summary>
		/// Never 1 here, while Unity's value can be 1.
		/// </summary>
		public static float value { get { return (float)random.NextDouble(); } }

		// max excluded
		public static int Range(int min, int max) { return max > min ? random.Next(min, max) : min; }
		/// <summary>
		/// NextDouble stays below 1, so max is never returned, unlike Unity's float Range, which
		/// includes max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}
}
