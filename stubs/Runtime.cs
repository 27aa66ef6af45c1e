/*
 * Stand-in for Unity's static services: simulated Time, Application (an Android phone, levels
 * loaded through Engine), PlayerPrefs kept in memory and saved to the file the host names, Debug
 * to the console, Input with no keyboard, LayerMask with this game's layer table, Gizmos that draw
 * nothing, and the script attributes.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get; internal set; }
	}

	public enum RuntimePlatform { WindowsEditor, IPhonePlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int loadedLevel { get; internal set; }
		/// <summary>Loads the level at the end of the frame.</summary>
		public static void LoadLevel(int index) { Engine.LoadLevel(index); }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> _ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) { int v; return _ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { _ints[key] = value; }
		public static bool HasKey(string key) { return _ints.ContainsKey(key); }
		public static void DeleteAll() { _ints.Clear(); }
		/// <summary>Writes the keys to Engine.PlayerPrefsFile, one "key=value" a line; with no file named they stay in memory.</summary>
		public static void Save()
		{
			if (Engine.PlayerPrefsFile == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in _ints) lines.Add(pair.Key + "=" + pair.Value);
			System.IO.File.WriteAllLines(Engine.PlayerPrefsFile, lines);
		}
		internal static void Load(string path)
		{
			if (!System.IO.File.Exists(path)) return;
			foreach (string line in System.IO.File.ReadAllLines(path))
			{
				int eq = line.LastIndexOf('=');
				if (eq > 0) _ints[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public enum KeyCode { C, R }

	public static class Input
	{
		/// <summary>The phone has no keyboard.</summary>
		public static bool GetKeyDown(KeyCode key) { return false; }
	}

	public struct LayerMask
	{
		static readonly string[] _layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "City", "Track" };
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		public static int NameToLayer(string layerName) { return Array.IndexOf(_layers, layerName); }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public sealed class SerializeField : Attribute { }
	public sealed class HideInInspector : Attribute { }
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
