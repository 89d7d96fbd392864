/*
 * Stand-in for the engine's platform services: the clock, the application (Android, English, a
 * data folder that an environment variable can move), PlayerPrefs kept in a file, the log,
 * Resources (text files beside the game, prefabs the host registered), the screen and the device.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		static float _timeScale = 1;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		internal static int frameCount { get; private set; }
		public static float timeScale { get { return _timeScale; } set { _timeScale = Math.Max(0, value); } }

		internal static void Advance(float seconds)
		{
			frameCount++;
			deltaTime = seconds * _timeScale;
			time += deltaTime;
			realtimeSinceStartup += seconds;
		}

		internal static void Reset() { _timeScale = 1; deltaTime = time = realtimeSinceStartup = 0; frameCount = 0; }
	}

	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, Android = 11 }
	public enum SystemLanguage { English = 10 }

	public static class Application
	{
		/// <summary>Environment variable naming the folder that stands for the device's data folder.</summary>
		public const string DataPathVariable = "GAME_DATA_PATH";

		/// <summary>
		/// Always Android, with no check of the machine, where Unity reports the platform it runs
		/// on; isEditor and genuine below are fixed the same way.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static bool isEditor { get { return false; } }
		public static bool genuineCheckAvailable { get { return false; } }
		public static bool genuine { get { return true; } }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\') + "/Data"; } }

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable(DataPathVariable);
				if(string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "UnityStandIn");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void Quit() { EngineHost.Quit(); }
	}

	/// <summary>Kept as "key=type:value" lines in a file under persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if(values == null)
				{
					values = new Dictionary<string, string>();
					if(File.Exists(FilePath))
						foreach(string line in File.ReadAllLines(FilePath))
						{
							int eq = line.IndexOf('=');
							if(eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
						}
				}
				return values;
			}
		}

		internal static void Reload() { values = null; }

		static void Set(string key, string value)
		{
			Values[key] = value;
			// Rewrites the whole file on every set, where Unity writes PlayerPrefs to disk only on
			// Save or on quitting.
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Any, CultureInfo.InvariantCulture, out int i) ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Any, CultureInfo.InvariantCulture, out float f) ? f : defaultValue; }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		internal static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public static class Resources
	{
		internal static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load<Object>(path); }

		/// <summary>A prefab the host registered under the path (or its component of type T), else a TextAsset from a file of that path with any extension.</summary>
		public static T Load<T>(string path) where T : Object
		{
			if(EngineHost.prefabs.TryGetValue(path, out Object prefab)) return prefab as T ?? (prefab as GameObject).GetComponent<T>();
			string folder = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if(file != null) return new TextAsset(File.ReadAllText(file)) as T;
			// Missing art: the line material is used unchecked, so it is a blank one; the rest is null.
			return typeof(T) == typeof(Material) ? new Material() as T : null;
		}

		public static void UnloadAsset(Object assetToUnload) { }
	}

	/// <summary>A fixed 768 x 1024 portrait screen.</summary>
	public static class Screen
	{
		public const int Width = 768, Height = 1024;
		public static int width { get { return Width; } }
		public static Resolution currentResolution { get { return new Resolution { width = Width, height = Height }; } }
		/// <summary>
		/// Ignores its arguments, so width and currentResolution stay 768 x 1024, where Unity
		/// changes the resolution.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { }
	}

	public static class SystemInfo
	{
		public static int processorCount { get { return Environment.ProcessorCount; } }
		/// <summary>
		/// Fixed values, unlike Unity, which reports the device's frequency, shader level and
		/// memory; only processorCount is real.
		/// </summary>
		public static int processorFrequency { get { return 0; } }
		public static int graphicsShaderLevel { get { return 30; } }
		public static int systemMemorySize { get { return 2048; } }
	}

	public static class QualitySettings
	{
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) { EngineHost.RequestScene(sceneBuildIndex); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return EngineHost.RequestScene(sceneBuildIndex); }
	}
}
