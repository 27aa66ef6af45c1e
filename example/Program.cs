/*
 * The console host: plays the Unity player's part. It registers the scene builder, loads level 0,
 * then reads commands from standard input (click TYPE.METHOD [number], hold KEY, release KEY,
 * wait SECONDS) and after each prints one status line of what the screen shows and the speakers
 * play. Saved data (PlayerPrefs) is kept in playerprefs.txt in the working directory.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static class Program
	{
		public const float FrameLength = 1f / 60f;

		public static void Main()
		{
			Engine.PlayerPrefsFile = "playerprefs.txt";
			Start();
			Console.WriteLine(Status());
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (line.Trim().Length == 0) continue;
				string error = Execute(line.Trim());
				Console.WriteLine(error ?? Status());
			}
		}

		/// <summary>Registers the scene builder, loads the menu and runs the frame that starts its scripts, as the player starts.</summary>
		public static void Start()
		{
			Engine.SceneBuilder = Scenes.Build;
			Engine.LevelCount = Scenes.LevelCount;
			Application.LoadLevel(0);
			Engine.Frame(FrameLength);
			Engine.Frame(FrameLength);
		}

		/// <summary>Runs one command; returns a line saying what was wrong with it, or null.</summary>
		public static string Execute(string line)
		{
			string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string verb = parts[0], arg = parts.Length > 1 ? parts[1] : "";
			switch (verb)
			{
				case "click": return Click(arg, parts.Length > 2 ? parts[2] : null);
				case "hold":
				case "release":
					PropertyInfo key = typeof(UniversalInput).GetProperty(arg + "Key");
					if (key == null || Array.IndexOf(new[] { "Up", "Down", "Left", "Right", "Nitro" }, arg) < 0) return "unknown key: " + arg;
					key.SetValue(null, verb == "hold");
					Engine.Frame(FrameLength);
					return null;
				case "wait":
					float seconds;
					if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds <= 0) return "wait needs a number of seconds";
					Engine.Run(seconds, FrameLength);
					return null;
				default: return "unknown command: " + verb;
			}
		}

		static string Click(string target, string number)
		{
			int dot = target.IndexOf('.');
			Type type = dot > 0 ? typeof(MenuManager).Assembly.GetType(target.Substring(0, dot)) : null;
			if (type == null || !typeof(Component).IsAssignableFrom(type)) return "unknown type: " + target;
			Component component = (Component)UnityEngine.Object.FindObjectOfType(type);
			if (!component) return "no active " + type.Name + " in this scene";
			object[] args = number == null ? new object[0] : new object[] { int.Parse(number, CultureInfo.InvariantCulture) };
			MethodInfo method = type.GetMethod(target.Substring(dot + 1), BindingFlags.Public | BindingFlags.Instance, null, Array.ConvertAll(args, a => a.GetType()), null);
			if (method == null) return "unknown button: " + target;
			method.Invoke(component, args);
			Engine.Frame(FrameLength);
			return null;
		}

		/// <summary>One line of what the screen shows.</summary>
		public static string Status()
		{
			List<string> screens = new List<string>(), texts = new List<string>();
			foreach (BaseScreen screen in UnityEngine.Object.FindObjectsOfType<BaseScreen>()) screens.Add(screen.GetType().Name);
			foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
				if (text.text.Length > 0 && text.transform.parent.GetComponent<BaseScreen>()) texts.Add(text.text);
			string s = string.Format(CultureInfo.InvariantCulture, "t={0:F2} level {1} | screens: {2}", Time.time, Application.loadedLevel, string.Join(", ", screens));
			if (texts.Count > 0) s += " | HUD: " + string.Join(", ", texts);
			if (Globals.paused()) s += " | paused";
			if (UnityEngine.Object.FindObjectOfType<VehicleSelectScreen>())
			{
				s += " | skin " + Scenes.CarMaterial.mainTexture.name;
				if (GameObject.Find("UnlockButton")) s += " unlock";
			}
			if (Application.loadedLevel > 0 && Globals._raceData)
			{
				MCar car = Globals._raceData.players[0];
				s += string.Format(CultureInfo.InvariantCulture, " | car {0} speed {1:F1} lap {2} nitro {3:F0}{4}", car.transform.position, car.forwardSpeed, car.pData ? car.pData.lap : 0, car.nitro, car.dead ? " dead" : "");
			}
			foreach (Camera cam in UnityEngine.Object.FindObjectsOfType<Camera>())
				if (cam.enabled)
				s += string.Format(CultureInfo.InvariantCulture, " | camera {0} fov {1:F1}", cam.transform.position, cam.fov);
			List<string> sounds = new List<string>();
			foreach (AudioClip clip in Engine.SoundsStarted)
				if (!sounds.Contains(clip.name)) sounds.Add(clip.name);
			Engine.SoundsStarted.Clear();
			if (sounds.Count > 0) s += " | sounds: " + string.Join(", ", sounds);
			return s;
		}
	}
}
