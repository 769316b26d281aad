// Stand-in for Unity's static services: Time, Input, Screen, Application, Debug, PlayerPrefs, Social and the
// enums the scripts name (KeyCode, SystemLanguage, LogType).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Engine-wide state the scripts read: Time advances once per frame through Advance, Input
	/// holds pointer and key events that the driver sets until EndFrame clears them, Debug hands
	/// each message to Listener and then to the Application log callback, and PlayerPrefs keeps
	/// typed values in a text file.
	/// </summary>
	public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

	/// <summary>The languages the scripts and tests name, with Unity's values.</summary>
	public enum SystemLanguage { English = 10, French = 14, Russian = 30, Spanish = 34 }

	public enum KeyCode { Escape = 27 }

	public static class Time
	{
		internal static double timeD;
		static float scale = 1;

		public static float time { get { return (float)timeD; } }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get { return scale; } set { scale = value < 0 ? 0 : value; } }

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * scale;
			timeD += deltaTime;
		}

		internal static void Reset()
		{
			timeD = 0;
			scale = 1;
			deltaTime = unscaledDeltaTime = 0;
			frameCount = 0;
		}
	}

	public static class Input
	{
		static Vector3 pointer;
		static bool held, down, up;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return pointer; } }
		/// <summary>
		/// Only button 0 is tracked; buttons 1 and 2, which Unity reports, are always false here.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		/// <summary>[driver] Moves the pointer (screen pixels).</summary>
		public static void SetPointer(Vector3 screenPos) { pointer = screenPos; }
		/// <summary>[driver] Presses or releases button 0; GetMouseButtonDown/Up are true during the next frame.</summary>
		public static void SetButton(bool isDown)
		{
			if (held == isDown) return;
			held = isDown;
			if (isDown) down = true; else up = true;
		}
		/// <summary>[driver] GetKeyDown(key) is true during the next frame.</summary>
		public static void PressKey(KeyCode key) { keys.Add(key); }

		internal static void EndFrame() { down = up = false; keys.Clear(); }
		internal static void Reset() { EndFrame(); held = false; pointer = Vector3.zero; }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 480 by 800 size, where Unity reports the real screen or window size.
		/// </summary>
		public static int width { get { return 480; } }
		public static int height { get { return 800; } }
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		static LogCallback callback;

		/// <summary>From the environment variable SYSTEM_LANGUAGE (read at each access), English by default.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("SYSTEM_LANGUAGE");
				return !string.IsNullOrEmpty(env) && Enum.TryParse(env.Trim(), true, out SystemLanguage l) ? l : SystemLanguage.English;
			}
		}
		/// <summary>[driver] Set by Quit.</summary>
		public static bool isQuitting { get; set; }

		public static void RegisterLogCallback(LogCallback handler) { callback = handler; }
		/// <summary>
		/// Only sets isQuitting and logs; Unity closes the player instead (and ignores the call in
		/// the editor).
		/// </summary>
		public static void Quit() { isQuitting = true; Debug.Log("Application.Quit"); }
		/// <summary>
		/// Only logs the address, where Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		internal static void Fire(string condition, string stackTrace, LogType type)
		{
			LogCallback cb = callback;
			if (cb != null) cb(condition, stackTrace, type);
		}
		internal static void Reset() { callback = null; isQuitting = false; }
	}

	public static class Debug
	{
		/// <summary>[driver] Receives every log message (the host prints through it).</summary>
		public static Action<string, LogType> Listener;
		static int depth;

		public static void Log(object message) { Emit(Text(message), LogType.Log, ""); }
		public static void LogWarning(object message) { Emit(Text(message), LogType.Warning, ""); }
		public static void LogError(object message) { Emit(Text(message), LogType.Error, ""); }
		/// <summary>As Unity: "Type: message"; the stack trace goes to the log callback.</summary>
		public static void LogException(Exception exception)
		{
			string condition = exception.GetType().Name + ": " + exception.Message;
			Emit(condition, LogType.Exception, exception.StackTrace ?? "");
		}

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		static void Emit(string message, LogType type, string stackTrace)
		{
			if (depth > 2) return;
			depth++;
			try
			{
				Action<string, LogType> l = Listener;
				if (l != null) l(message, type);
				try { Application.Fire(message, stackTrace, type); }
				catch (Exception e)
				{
					if (l != null) l("Log callback failed: " + e.GetType().Name + ": " + e.Message, LogType.Exception);
				}
			}
			finally { depth--; }
		}
	}

	/// <summary>Kept in the text file that env PLAYERPREFS names (default playerprefs.txt), written on every change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, KeyValuePair<char, string>> data;

		static string FilePath
		{
			get { string p = Environment.GetEnvironmentVariable("PLAYERPREFS"); return string.IsNullOrEmpty(p) ? "playerprefs.txt" : p; }
		}

		static Dictionary<string, KeyValuePair<char, string>> Data { get { if (data == null) Reload(); return data; } }

		/// <summary>[driver] Re-reads the file.</summary>
		public static void Reload()
		{
			data = new Dictionary<string, KeyValuePair<char, string>>();
			string path = FilePath;
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3 || parts[0].Length != 1) continue;
				data[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
				char n = s[++i];
				sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
			}
			return sb.ToString();
		}

		static void Write()
		{
			try
			{
				File.WriteAllLines(FilePath, Data.OrderBy(e => e.Key, StringComparer.Ordinal)
					.Select(e => e.Value.Key + "\t" + Escape(e.Key) + "\t" + Escape(e.Value.Value)));
			}
			catch (Exception e) { Debug.LogWarning("PlayerPrefs: " + e.Message); }
		}

		static void Set(string key, char type, string value) { Data[key] = new KeyValuePair<char, string>(type, value); Write(); }

		static bool TryGet(string key, char type, out string value)
		{
			value = null;
			if (key == null || !Data.TryGetValue(key, out var e) || e.Key != type) return false;
			value = e.Value;
			return true;
		}

		public static bool HasKey(string key) { return key != null && Data.ContainsKey(key); }
		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			return TryGet(key, 'i', out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int r) ? r : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return TryGet(key, 's', out string v) ? v : defaultValue; }
	}

	/// <summary>Unity's Social API: the active platform (a local one that never signs in, until replaced).</summary>
	public static class Social
	{
		sealed class LocalUser : SocialPlatforms.ILocalUser
		{
			public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
		}
		sealed class LocalPlatform : SocialPlatforms.ISocialPlatform
		{
			readonly LocalUser user = new LocalUser();
			public SocialPlatforms.ILocalUser localUser { get { return user; } }
		}

		public static SocialPlatforms.ISocialPlatform Active { get; set; } = new LocalPlatform();
		public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform { ILocalUser localUser { get; } }
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}
}
