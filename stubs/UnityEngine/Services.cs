// Stand-in for the Unity engine's services (UnityEngine, Unity 4 API): Time, Input, Application,
// Screen, Debug (to the console), PlayerPrefs (strings kept in a file under persistentDataPath),
// Resources (the host's prefabs), GUI.Box (text on the "screen") and WWW (real HTTP to this
// machine's own addresses and file:// paths; any other host answers an error at once).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 0.3333333f;

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			realtimeSinceStartup += dt;
			deltaTime = Mathf.Min(dt * timeScale, maximumDeltaTime);
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}
		internal static void Reset()
		{
			time = deltaTime = timeSinceLevelLoad = unscaledDeltaTime = realtimeSinceStartup = 0;
			timeScale = 1f; fixedDeltaTime = 0.02f; maximumDeltaTime = 0.3333333f;
		}
	}

	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<string> buttonsDown = new HashSet<string>();
		internal static readonly HashSet<int> mouseDown = new HashSet<int>();
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
		public static bool GetMouseButtonDown(int button) { return mouseDown.Contains(button); }
		public static bool anyKeyDown { get { return buttonsDown.Count > 0 || mouseDown.Count > 0; } }
		internal static void EndFrame() { buttonsDown.Clear(); mouseDown.Clear(); }
		internal static void Reset() { axes.Clear(); EndFrame(); }
	}

	public static class Screen
	{
		/// <summary>
		/// Plain writable fields with fixed values here; in Unity, Screen.width and Screen.height
		/// are read-only properties that give the real screen size.
		/// </summary>
		public static int width = 1136;
		public static int height = 640;
	}

	public static class Application
	{
		public static string persistentDataPath { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static int targetFrameRate = -1;
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		/// <summary>
		/// This stub only logs the address; Unity opens it in the browser or in the app that
		/// handles it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class Debug
	{
		static void Write(string kind, object message)
		{
			string line = kind + (message == null ? "Null" : message.ToString());
			Host.Logs.Add(line);
			if (Host.Echo) Console.WriteLine(line);
		}
		public static void Log(object message) { Write(string.Empty, message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogException(Exception exception)
		{
			Host.Exceptions.Add(exception);
			Write("Exception: ", exception);
		}
		/// <summary>
		/// Draws nothing here, unlike Unity, which shows the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Load()
		{
			values = new Dictionary<string, string>();
			if (File.Exists(FilePath))
				values = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? values;
		}
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, Newtonsoft.Json.JsonConvert.SerializeObject(values));
		}
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { string v; return values.TryGetValue(key, out v) ? v : defaultValue; }
		/// <summary>
		/// The file is written on every set and delete, unlike Unity, which writes PlayerPrefs to
		/// disk on Save or when the application quits.
		/// </summary>
		public static void SetString(string key, string value) { values[key] = value; Save(); }
		public static void DeleteKey(string key) { values.Remove(key); Save(); }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone = true;
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		public static Object Load(string path) { GameObject go; return prefabs.TryGetValue(path, out go) ? go : null; }
		public static AsyncOperation UnloadUnusedAssets()
		{
			// Only logs and returns an operation that is already done; Unity unloads the assets
			// and finishes the operation later.
			Debug.Log("UnloadUnusedAssets");
			return new AsyncOperation();
		}
	}

	public static class GUI
	{
		internal static readonly List<string> boxes = new List<string>();
		public static void Box(Rect position, string text) { boxes.Add(text); }
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public readonly string url;
		public bool isDone { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public string text { get { return bytes == null ? string.Empty : System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { Texture2D t = new Texture2D(8, 8); LoadImageIntoTexture(t); return t; } }

		// The request is finished here, before the next frame, so simulated time and real I/O agree.
		public WWW(string url)
		{
			this.url = url;
			string target = Host.Redirected(url);
			try
			{
				if (target.StartsWith("file://")) bytes = File.ReadAllBytes(target.Substring("file://".Length));
				else if (!IsLoopback(target)) error = "Couldn't resolve host name";
				else
				{
					HttpResponseMessage response = client.GetAsync(target).GetAwaiter().GetResult();
					bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) { error = e.GetBaseException().Message; }
			isDone = true;
		}

		static bool IsLoopback(string url)
		{
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https")) return false;
			IPAddress ip;
			return uri.IsLoopback || (IPAddress.TryParse(uri.Host.Trim('[', ']'), out ip) && IPAddress.IsLoopback(ip));
		}

		public void LoadImageIntoTexture(Texture2D tex) { if (bytes != null) tex.LoadImage(bytes); }
		public void Dispose() { }
	}
}
