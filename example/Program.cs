// The host program: it plays the engine's part. It loads the level named on the command line
// (default 1_BeginScene) and reads typed lines:
//   tap <object>                 a touch on a UI object: OnClick reaches it if it is active and its
//                                collider, if it has one, is enabled (name#n picks the n-th of several
//                                objects of that name)
//   control <fighter> <input> [values]  the fighters' controls: one of PlayerControl's inputs
//                                (DoMoveInput h v, DoJump, DoRoll, DoAttackL, DoAttackH, DoCharge,
//                                DoReleaseCharge, DoSpecial n)
//   wait <seconds>               runs the loop that long, at 50 frames a simulated second
//   screen                       prints what is on screen, and where the fighters and drops are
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
			else if (words[0] == "screen")
			{
				foreach (string text in Host.Screen()) Console.WriteLine("  " + text);
				// The fighters and the drops, where the camera shows them.
				foreach (PlayerControl pc in UnityEngine.Object.FindObjectsOfType<PlayerControl>())
					Console.WriteLine("  " + pc.name + " at " + pc.transform.position + ", HP " + pc.Hp + (pc.isDie ? ", dead" : string.Empty));
				foreach (DestroyIfHit drop in UnityEngine.Object.FindObjectsOfType<DestroyIfHit>())
					Console.WriteLine("  " + drop.name + " at " + drop.transform.position);
			}
			else if (words[0] == "pause" && words.Length > 1) Host.Pause(bool.Parse(words[1]));
			else if (words[0] == "press" && words.Length > 1) Host.PressButton(words[1]);
			else if (words[0] == "swipe" && words.Length > 1) Host.Swipe((FingerGestures.SwipeDirection)Enum.Parse(typeof(FingerGestures.SwipeDirection), words[1], true));
			else if (words[0] == "load" && words.Length > 1) Application.LoadLevel(words[1]);
			else if (words[0] == "tap" && words.Length > 1)
			{
				if (!Tap(string.Join(" ", words, 1, words.Length - 1))) Console.WriteLine("?? nothing took the tap");
			}
			else if (words[0] == "control" && words.Length > 2)
			{
				if (!Control(words)) Console.WriteLine("?? no fighter or no such input: " + line.Trim());
			}
			else Console.WriteLine("?? unknown line: " + line.Trim());
		}
	}

	// A touch reaches an active object whose collider, if it has one, is enabled, as NGUI's hit test.
	public static bool Tap(string name)
	{
		GameObject target = Named(name);
		if (target == null || (target.collider != null && !target.collider.enabled)) return false;
		target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}

	// The on-screen controls a player holds: PlayerControl's input methods, and only these.
	public static bool Control(string[] words)
	{
		GameObject fighter = Named(words[1]);
		PlayerControl pc = fighter == null ? null : fighter.GetComponent<PlayerControl>();
		if (pc == null) return false;
		switch (words[2])
		{
			case "DoMoveInput": pc.DoMoveInput(Number(words, 3), Number(words, 4)); break;
			case "DoJump": pc.DoJump(); break;
			case "DoRoll": pc.DoRoll(); break;
			case "DoAttackL": pc.DoAttackL(); break;
			case "DoAttackH": pc.DoAttackH(); break;
			case "DoCharge": pc.DoCharge(); break;
			case "DoReleaseCharge": pc.DoReleaseCharge(); break;
			case "DoSpecial": pc.DoSpecial((int)Number(words, 3)); break;
			default: return false;
		}
		return true;
	}

	static float Number(string[] words, int index)
	{
		float f;
		return index < words.Length && float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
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
