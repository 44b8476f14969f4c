// Stand-in for UnityEngine's Time, Input, Application and Debug, fed by the Engine's frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { KeypadPlus }

	public static class Time
	{
		public static float time { get; internal set; }

		public static float deltaTime { get; internal set; }
	}

	public static class Input
	{
		internal static readonly HashSet<string> _keys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		internal static bool _mouseDown;

		public static bool GetKey(string name) { return _keys.Contains(name); }

		public static bool GetKey(KeyCode key) { return _keys.Contains(key.ToString()); }

		public static bool GetMouseButtonDown(int button) { return button == 0 && _mouseDown; }
	}

	public static class Application
	{
		public static string loadedLevelName { get { return Engine._sceneName; } }

		// The load happens at the end of the frame.
		public static void LoadLevel(string name) { Engine._pendingScene = name; }

		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class Debug
	{
		/// <summary>
		/// Writes to standard error and ignores context, where Unity logs to its console.
		/// </summary>
		public static void LogError(object message, Object context) { Console.Error.WriteLine("Error: " + message); }

		public static void LogWarning(object message, Object context) { Console.Error.WriteLine("Warning: " + message); }
	}
}
