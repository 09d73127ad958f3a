// Stand-in only, not Unity API: the host's side of the engine stand-in. The example program and the
// tests drive the engine through it: they reset it, register levels and prefabs, run frames, hand
// it device input and events, and read what is on the "screen", the log and the exceptions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		public static readonly List<string> Logs = new List<string>();
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static bool Echo = true;
		static readonly List<KeyValuePair<string, string>> redirects = new List<KeyValuePair<string, string>>();
		static readonly List<Action> resets = new List<Action>();

		// Stand-ins of other libraries register what Reset must clear of theirs.
		public static void OnReset(Action reset) { if (!resets.Contains(reset)) resets.Add(reset); }

		public static void Reset(string dataPath)
		{
			Engine.Reset();
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			Resources.prefabs.Clear();
			redirects.Clear();
			Logs.Clear();
			Exceptions.Clear();
			foreach (Action reset in resets.ToArray()) reset();
			Application.persistentDataPath = System.IO.Path.GetFullPath(dataPath);
			System.IO.Directory.CreateDirectory(Application.persistentDataPath);
			PlayerPrefs.Load();
		}

		public static void Frame(float deltaTime = 0.02f) { Engine.Frame(deltaTime); }
		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - 1e-4f; t += 0.02f) Engine.Frame(0.02f);
		}

		public static void AddLevel(string name, Action build) { Engine.levels[name] = build; }

		// A GameObject that is an asset: no Awake or Update, found by no Find, kept across level loads.
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.isAsset = true;
			Resources.prefabs[name] = go;
			return go;
		}

		public static void Redirect(string fromPrefix, string toPrefix) { redirects.Add(new KeyValuePair<string, string>(fromPrefix, toPrefix)); }
		internal static string Redirected(string url)
		{
			foreach (KeyValuePair<string, string> r in redirects)
				if (url.StartsWith(r.Key)) return r.Value + url.Substring(r.Key.Length);
			return url;
		}

		public static void SetAxis(string axisName, float value) { Input.axes[axisName] = value; }
		public static void PressButton(string buttonName) { Input.buttonsDown.Add(buttonName); }
		public static void PressMouse(int button) { Input.mouseDown.Add(button); }
		public static void Swipe(FingerGestures.SwipeDirection direction) { FingerGestures.RaiseSwipe(direction); }
		public static void Pause(bool paused)
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.transform.parent == null) go.BroadcastMessage("OnApplicationPause", paused, SendMessageOptions.DontRequireReceiver);
		}

		// What is on the "screen": the active labels and sprites with their objects' names, and GUI boxes.
		public static List<string> Screen()
		{
			List<string> lines = new List<string>();
			foreach (Component c in Engine.SceneComponents())
			{
				if (!c.gameObject.activeInHierarchy) continue;
				string text = c.ScreenText();
				if (!string.IsNullOrEmpty(text)) lines.Add(c.name + ": " + text);
			}
			foreach (string box in GUI.boxes) lines.Add("box: " + box);
			return lines;
		}
	}
}
