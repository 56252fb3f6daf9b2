// Stand-in for the Unity engine's services: Time, Input, Screen, Application, Debug, PlayerPrefs (kept in a file),
// Resources (what the host registered under a path) and LayerMask (the layer names the game uses).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>A fixed step: one frame of the host's loop.</summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get; internal set; }
		public static int frameCount { get { return Engine.frameCount; } }
	}

	public enum KeyCode { None = 0, Escape = 27, Menu = 319 }

	public static class Input
	{
		static readonly bool[] s_held = new bool[3], s_down = new bool[3], s_up = new bool[3];
		static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>(), s_keys_up = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; set; }

		/// <summary>Host: presses or releases a mouse button for the coming frame.</summary>
		public static void SetMouseButton(int button, bool pressed)
		{
			if (pressed && !s_held[button]) s_down[button] = true;
			if (!pressed && s_held[button]) s_up[button] = true;
			s_held[button] = pressed;
		}
		/// <summary>Host: presses or releases a key for the coming frame.</summary>
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed) s_keys.Add(key);
			else if (s_keys.Remove(key)) s_keys_up.Add(key);
		}

		public static bool GetMouseButton(int button) { return s_held[button]; }
		public static bool GetMouseButtonDown(int button) { return s_down[button]; }
		public static bool GetMouseButtonUp(int button) { return s_up[button]; }
		public static bool GetKey(KeyCode key) { return s_keys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_keys_up.Contains(key); }

		internal static void EndFrame()
		{
			Array.Clear(s_down, 0, 3);
			Array.Clear(s_up, 0, 3);
			s_keys_up.Clear();
		}

		internal static void Clear()
		{
			EndFrame();
			Array.Clear(s_held, 0, 3);
			s_keys.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Screen
	{
		/// <summary>
		/// These are plain fields that default to 1334x750 and the host may set, while Unity's
		/// Screen.width and height are read-only and follow the display.
		/// </summary>
		public static int width = 1334;
		public static int height = 750;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum SystemLanguage { English = 10, Japanese = 22, Unknown = 42 }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		/// <summary>
		/// This is the process's current directory here, while Unity gives the folder of the game's
		/// data.
		/// </summary>
		public static string dataPath { get { return Environment.CurrentDirectory; } }
		public static bool quitRequested;

		/// <summary>
		/// This only logs the URL here, while Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		/// <summary>
		/// This only sets quitRequested for the host loop to see, while Unity's Quit shuts the
		/// player down.
		/// </summary>
		public static void Quit() { quitRequested = true; }
	}

	public static class Debug
	{
		/// <summary>Where the log lines go; the host prints them.</summary>
		public static Action<string> output = Console.WriteLine;
		public static void Log(object message) { output(message == null ? "Null" : message.ToString()); }
	}

	/// <summary>Kept in the file at PlayerPrefs.path, read on first use, written by Save and at quit.</summary>
	public static class PlayerPrefs
	{
		static string s_path = "playerprefs.prefs";
		static Dictionary<string, object> s_values;

		public static string path { get { return s_path; } set { s_path = value; s_values = null; } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_values != null) return s_values;
				s_values = new Dictionary<string, object>();
				if (!File.Exists(s_path)) return s_values;
				foreach (string line in File.ReadAllLines(s_path))
				{
					string[] f = line.Split('\t');
					if (f.Length != 3) continue;
					if (f[0] == "i") s_values[f[1]] = int.Parse(f[2]);
					else if (f[0] == "f") s_values[f[1]] = float.Parse(f[2], System.Globalization.CultureInfo.InvariantCulture);
					else s_values[f[1]] = Encoding.UTF8.GetString(Convert.FromBase64String(f[2]));
				}
				return s_values;
			}
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void DeleteKey(string key) { Values.Remove(key); }

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				if (kv.Value is int) sb.Append("i\t").Append(kv.Key).Append('\t').Append((int)kv.Value);
				else if (kv.Value is float) sb.Append("f\t").Append(kv.Key).Append('\t').Append(((float)kv.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture));
				else sb.Append("s\t").Append(kv.Key).Append('\t').Append(Convert.ToBase64String(Encoding.UTF8.GetBytes((string)kv.Value)));
				sb.Append('\n');
			}
			File.WriteAllText(s_path, sb.ToString());
		}
	}

	/// <summary>What the host registered under a path; null for a missing asset, as Unity answers.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

		/// <summary>Host: registers an asset; a GameObject becomes a prefab, out of the scene.</summary>
		public static void Add(string path, Object asset)
		{
			GameObject go = asset as GameObject;
			if (go != null) Engine.MarkAsset(go);
			s_assets[path] = asset;
		}

		public static Object Load(string path)
		{
			Object o;
			return s_assets.TryGetValue(path, out o) ? o : null;
		}

		public static Object Load(string path, Type type)
		{
			Object o = Load(path);
			return o != null && type.IsInstanceOfType(o) ? o : null;
		}

		internal static void Clear() { s_assets.Clear(); }
	}

	public struct LayerMask
	{
		static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "AREA", "CHARACTER", "ITEM", "SPECIFIC", "TENT", "IGNORE" };

		public static int NameToLayer(string name) { return Array.IndexOf(s_names, name); }
		public static int GetMask(params string[] names)
		{
			int mask = 0;
			foreach (string n in names) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
			return mask;
		}
	}
}
