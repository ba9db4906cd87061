// Stand-in for the Unity engine (UnityEngine): time, logging, application, screen and quality
// settings, saved preferences, resources and web requests, as the game's scripts use them.
// Not the engine: it renders nothing, and its settings are only stored and read back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Keeps engine services as stored values. Time moves only when the loop calls BeginFrame, and
	/// log lines go to the console and to the single registered callback. PlayerPrefs live in a
	/// tab-separated file, and Resources reads files next to the program.
	/// </summary>
	public static class Time
	{
		static float frameDelta;
		public static float time { get; private set; }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static int frameCount { get; private set; }
		/// <summary>
		/// Advanced only by BeginFrame, so it stands still within a frame, unlike Unity's, which
		/// follows the real clock.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		internal static bool inFixedStep;

		internal static void BeginFrame(float unscaled)
		{
			frameCount++;
			realtimeSinceStartup += unscaled;
			frameDelta = unscaled * timeScale;
			time += frameDelta;
		}

		internal static void Reset()
		{
			time = 0f; frameDelta = 0f; frameCount = 0; realtimeSinceStartup = 0f;
			fixedDeltaTime = 0.02f; timeScale = 1f; inFixedStep = false;
		}
	}

	public enum LogType { Error, Warning, Log, Exception }

	public static class Debug
	{
		internal static void Write(LogType type, object message, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
			Application.Notify(text, stackTrace ?? "", type);
		}
		public static void Log(object message) { Write(LogType.Log, message, null); }
		public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
		public static void LogError(object message) { Write(LogType.Error, message, null); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		static LogCallback logCallbacks;
		public static void RegisterLogCallback(LogCallback handler) { logCallbacks = handler; }
		internal static void Notify(string text, string stackTrace, LogType type) { if (logCallbacks != null) logCallbacks(text, stackTrace, type); }

		public static string loadedLevelName { get; internal set; } = "";
		public static int targetFrameRate = -1;
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

		/// <summary>Destroys the scene's objects but those kept by DontDestroyOnLoad and runs the builder registered under that name.</summary>
		public static void LoadLevel(string name) { EngineLoop.LoadLevel(name); }

		/// <summary>Opens nothing: the URL is written to the log.</summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		/// <summary>A new run starts on the native screen size.</summary>
		internal static void Reset() { SetResolution(1920, 1080, true); }
		/// <summary>
		/// fullscreen is ignored here, whereas Unity switches the window mode with it.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class QualitySettings
	{
		public static int vSyncCount = 1;
		public static float shadowDistance = 150f;
		public static int masterTextureLimit;
	}

	/// <summary>
	/// Saved preferences, kept in a file so a later run reads what an earlier one saved. The file is
	/// named by the environment variable UNITY_PLAYERPREFS (read on each call, so tests can switch
	/// files), else PlayerPrefs.txt next to the program.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		internal static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
				return string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt") : Path.GetFullPath(path);
			}
		}

		static Dictionary<string, string> Values
		{
			get
			{
				string path = FilePath;
				if (values != null && loadedFrom == path) return values;
				values = new Dictionary<string, string>();
				loadedFrom = path;
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				return values;
			}
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			// Each set rewrites the whole file at once, whereas Unity keeps changes in memory
			// until Save or quitting.
			Save();
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in Values) lines.Add(Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value));
			string dir = Path.GetDirectoryName(loadedFrom);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllLines(loadedFrom, lines);
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void SetString(string key, string value) { Set(key, "s" + value); }
		public static void SetInt(string key, int value) { Set(key, "i" + value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "f" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }

		static string Raw(string key, char type)
		{
			string v;
			return Values.TryGetValue(key, out v) && v.Length > 0 && v[0] == type ? v.Substring(1) : null;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Raw(key, 's') ?? defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v = Raw(key, 'i');
			return v == null ? defaultValue : int.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			string v = Raw(key, 'f');
			return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			text = System.Text.Encoding.UTF8.GetString(bytes);
		}
	}

	public class AsyncOperation : YieldInstruction
	{
	}

	/// <summary>
	/// Loads the game's data files from the Resources folder copied next to the program (path without
	/// extension), and the prefabs registered with EngineLoop.RegisterPrefab.
	/// </summary>
	public static class Resources
	{
		public static string folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path)
		{
			GameObject prefab;
			if (EngineLoop.prefabs.TryGetValue(path, out prefab)) return prefab;
			string full = Path.Combine(folder, path.Replace('/', Path.DirectorySeparatorChar));
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
			if (files.Length == 0) return null;
			Array.Sort(files, StringComparer.Ordinal);
			// Every matching file is read as a new TextAsset, taking the first in ordinal name
			// order. Unity imports images, sounds and other assets as their own types and returns
			// the same loaded object on each call.
			return new TextAsset(Path.GetFileName(full), File.ReadAllBytes(files[0]));
		}
		public static Object Load(string path, Type type)
		{
			Object o = Load(path);
			return o != null && type.IsInstanceOfType(o) ? o : null;
		}
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	/// <summary>Fetches http(s) and file:// URLs for real.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		readonly Task<byte[]> download;

		public WWW(string url)
		{
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string path = new Uri(url).LocalPath;
				download = File.Exists(path) ? Task.FromResult(File.ReadAllBytes(path)) : Task.FromException<byte[]>(new FileNotFoundException("Couldn't open file " + path));
			}
			else
			{
				try { download = client.GetByteArrayAsync(url); }
				catch (Exception e) { download = Task.FromException<byte[]>(e); }
			}
		}

		public bool isDone { get { return download.IsCompleted; } }
		public string error
		{
			get
			{
				if (!download.IsCompleted || !download.IsFaulted) return null;
				Exception e = download.Exception.GetBaseException();
				return string.IsNullOrEmpty(e.Message) ? e.GetType().Name : e.Message;
			}
		}
		public string text { get { return download.IsCompleted && !download.IsFaulted && !download.IsCanceled ? System.Text.Encoding.UTF8.GetString(download.Result) : ""; } }
		/// <summary>
		/// Does nothing here, whereas in Unity it aborts a running download.
		/// </summary>
		public void Dispose() { }
	}

	public static class GUILayout
	{
		public static void Label(string text) { }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class SpaceAttribute : Attribute
	{
		public readonly float height;
		public SpaceAttribute() { height = 8f; }
		public SpaceAttribute(float height) { this.height = height; }
	}
}
