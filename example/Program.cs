// The host program: it plays the engine's part. It loads the level named on the command line
// (default 1_BeginScene) and reads typed lines:
//   <object> <message> [value]   sends the message to the object of that name, as a button would
//                                (name#n picks the n-th of several objects of that name)
//   wait <seconds>               runs the loop that long, at 50 frames a simulated second
//   screen                       prints what is on screen
//   pause <true|false>           the application is paused or resumed
//   press <button>               a button (Fire1, Fire2, Fire3) is pressed for the next frame
//   swipe <left|right|up|down>   a swipe on the touch screen
//   load <level>                 loads a level, as the engine would
// The end of input quits. Save data goes under $GAME_SAVE (default ./save); $GAME_REDIRECTS holds
// "fromPrefix=toPrefix" pairs, separated by ';', that point the URLs the code names at this machine.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Host.Reset(Environment.GetEnvironmentVariable("GAME_SAVE") ?? "save");
		foreach (string pair in (Environment.GetEnvironmentVariable("GAME_REDIRECTS") ?? string.Empty).Split(';'))
		{
			int eq = pair.IndexOf('=');
			if (eq > 0) Host.Redirect(pair.Substring(0, eq), pair.Substring(eq + 1));
		}
		Scenes.Register();
		Application.LoadLevel(args.Length > 0 ? args[0] : "1_BeginScene");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			if (words[0] == "wait" && words.Length > 1) Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
			else if (words[0] == "screen") foreach (string text in Host.Screen()) Console.WriteLine("  " + text);
			else if (words[0] == "pause" && words.Length > 1) Host.Pause(bool.Parse(words[1]));
			else if (words[0] == "press" && words.Length > 1) Host.PressButton(words[1]);
			else if (words[0] == "swipe" && words.Length > 1) Host.Swipe((FingerGestures.SwipeDirection)Enum.Parse(typeof(FingerGestures.SwipeDirection), words[1], true));
			else if (words[0] == "load" && words.Length > 1) Application.LoadLevel(words[1]);
			else if (!Send(words)) Console.WriteLine("?? no active object for: " + line.Trim());
		}
	}

	static object Parse(string value)
	{
		bool b; int i; float f;
		if (bool.TryParse(value, out b)) return b;
		if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
		if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
		return value;
	}

	// The object's name may hold spaces: the shortest run of words that names an object is taken.
	static bool Send(string[] words)
	{
		for (int k = 1; k < words.Length; k++)
		{
			GameObject target = Named(string.Join(" ", words, 0, k));
			if (target == null) continue;
			string rest = string.Join(" ", words, k + 1, words.Length - k - 1);
			if (rest.Length == 0) target.SendMessage(words[k]); else target.SendMessage(words[k], Parse(rest));
			return true;
		}
		return false;
	}

	static GameObject Named(string name)
	{
		int index = 0, hash = name.LastIndexOf('#');
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index)) name = name.Substring(0, hash);
		List<GameObject> found = new List<GameObject>();
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) if (t.name == name) found.Add(t.gameObject);
		return index < found.Count ? found[index] : null;
	}
}
