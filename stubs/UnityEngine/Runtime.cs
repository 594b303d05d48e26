// Stand-in for the Unity engine (UnityEngine): time, application and levels, screen, prefs, logging,
// resources, input, layers, physics settings and WWW. Written from the scripts' calls; the real engine
// is not here.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
		public static float fixedDeltaTime { get { return Engine.FrameTime; } }
		public static float time { get { return (float)Engine.time; } }
		public static float realtimeSinceStartup { get { return (float)Engine.realtime; } }
		public static int frameCount { get { return Engine.frameCount; } }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>Settable here: the platform the game believes it runs on.</summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		/// <summary>Settable here: the device's language.</summary>
		public static SystemLanguage systemLanguage = SystemLanguage.English;

		/// <summary>Scenes are not written: the new level starts empty but for what DontDestroyOnLoad kept.</summary>
		public static void LoadLevel(string name) { Engine.LoadLevel(name, null); }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation operation = new AsyncOperation();
			Engine.LoadLevel(name, operation);
			return operation;
		}

		public static void Quit()
		{
			Engine.quitCount++;
			Engine.Broadcast("OnApplicationQuit", null, false);
		}

		public static void OpenURL(string url) { Engine.openedURLs.Add(url); }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 800;
		public static bool fullScreen;
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier = "stand-in-device-0001";
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in this dictionary for the life of the process, whereas Unity's
		/// PlayerPrefs are written to disk and kept between runs.
		/// </summary>
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out object v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		public static void LogError(object message)
		{
			Engine.errors.Add(message + "");
			Console.Error.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			Engine.errors.Add(exception.ToString());
			Console.Error.WriteLine("Exception: " + exception);
		}
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.resources.TryGetValue(path, out Object asset) ? asset : null; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Load(path);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return Engine.keys.Contains(key); }
	}

	/// <summary>The built-in layers, then each new name takes the next user layer (8 and up).</summary>
	public struct LayerMask
	{
		static readonly List<string> names = new List<string>();

		internal static void Reset()
		{
			names.Clear();
			names.AddRange(new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" });
		}

		/// <summary>
		/// Unity returns -1 for a name not set up in the project. This stub instead gives any new
		/// name the next free index, and returns -1 only once 32 names exist. An empty name never
		/// matches the unnamed slots and is added anew.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			if (names.Count == 0) Reset();
			int layer = names.IndexOf(layerName);
			if (layer >= 0 && layerName != "") return layer;
			if (names.Count >= 32) return -1;
			names.Add(layerName);
			return names.Count - 1;
		}

		public static string LayerToName(int layer)
		{
			if (names.Count == 0) Reset();
			return layer >= 0 && layer < names.Count ? names[layer] : "";
		}
	}

	public static class Physics
	{
		internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			var pair = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
			if (ignore) ignored.Add(pair); else ignored.Remove(pair);
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return ignored.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
		}
	}

	/// <summary>A real HTTP GET, done when constructed. The setting WWW_HOST (environment), when set,
	/// replaces the URL's scheme and host, so the code's fixed server names reach a server on this machine.</summary>
	public class WWW : YieldInstruction
	{
		public string url;
		public string text = "";
		public string error;
		public bool isDone = true;

		/// <summary>
		/// Unity's WWW downloads in the background. This one blocks in the constructor for up to 10
		/// s, so isDone is true from the start and either text or error is already set.
		/// </summary>
		public WWW(string url)
		{
			this.url = url;
			string target = url, host = Environment.GetEnvironmentVariable("WWW_HOST");
			if (!string.IsNullOrEmpty(host))
				target = (host.Contains("://") ? host : "http://" + host).TrimEnd('/') + new Uri(url).PathAndQuery;
			try
			{
				using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
				{
					HttpResponseMessage response = client.GetAsync(target).GetAwaiter().GetResult();
					if (response.IsSuccessStatusCode)
						text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
					else
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}
	}
}
