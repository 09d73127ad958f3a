using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the engine stand-in afresh on a save folder of its own.
public abstract class TestScene : IDisposable
{
	protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	protected TestScene()
	{
		Host.Echo = false;
		Host.Reset(saveFolder);
	}

	// Builds a small scene as a level load would: Awake comes after the builder ran.
	protected void Build(Action build)
	{
		Host.AddLevel("test", build);
		Application.LoadLevel("test");
	}

	// The game from its begin scene to the title, on the example's scenes.
	protected void StartTitle()
	{
		Scenes.Register();
		Application.LoadLevel("1_BeginScene");
		Host.Frame();
		Host.Frame();
	}

	// The title's Go: the store connects, then the shop opens.
	protected void OpenShop()
	{
		StartTitle();
		Tap("PressGo");
		Host.Run(0.5f);
	}

	// The gameplay level with the character named, as the title's Go would load it.
	protected PlayerControl StartGame(string character = "EVBELIO")
	{
		StartTitle();
		System.Collections.Hashtable properties = new System.Collections.Hashtable();
		properties["Character"] = character;
		PhotonNetwork.player.SetCustomProperties(properties);
		Application.LoadLevel("4_Gameplay");
		Host.Frame();
		return GameManager.localPlayer.GetComponent<PlayerControl>();
	}

	// Kills as an enemy's hit would.
	protected static void Kill(PlayerControl target, PlayerControl by)
	{
		by.DoDamage(target.photonView, 1000f, Vector3.zero, 0);
	}

	// The local player (the character named) at the origin and an enemy of the first wave (BALTON,
	// or ELECKING for index 1) at `at`, facing each other, the enemy sturdier than it was born; the
	// other enemy is put off the ground, out of the way.
	protected PlayerControl Duel(Vector3 at, out PlayerControl enemy, string character = "EVBELIO", int enemyIndex = 0)
	{
		PlayerControl player = StartGame(character);
		Host.Run(3.6f);
		PlayerControl[] wave = Enemies();
		enemy = wave[enemyIndex];
		wave[1 - enemyIndex].myTransform.position = new Vector3(-60, 0, 0);
		enemy.SetStat(new CharacterStat { hpLevel = 5, damageLevel = 1 });
		player.myTransform.position = Vector3.zero;
		enemy.myTransform.position = at;
		player.myTransform.LookAt(at);
		enemy.myTransform.LookAt(Vector3.zero);
		return player;
	}

	// Runs until the fighter's special reaches the cue (the controller's SpecialDoDamage curve), and
	// a few frames more for the skill to wake and see it.
	protected static void Cue(PlayerControl fighter, float cue)
	{
		for (int i = 0; i < 500 && fighter.animator.GetFloat("SpecialDoDamage") < cue; i++) Host.Frame();
		Host.Run(0.06f);
	}

	protected static bool In(PlayerControl fighter, string state) { return fighter.animator.GetCurrentAnimatorStateInfo(0).IsName(state); }

	// The fighters' controls, as the host hands them.
	protected static void Control(string fighter, string input) { Assert.True(Program.Control(("control " + fighter + " " + input).Split(' '))); }

	protected static PlayerControl[] Enemies()
	{
		System.Collections.Generic.List<PlayerControl> list = new System.Collections.Generic.List<PlayerControl>();
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Player"))
			if (go.transform != GameManager.localPlayer) list.Add(go.GetComponent<PlayerControl>());
		return list.ToArray();
	}

	protected static GameObject Find(string name) { return GameObject.Find(name); }

	protected static void Send(string name, string message, object value = null)
	{
		GameObject go = GameObject.Find(name);
		Assert.True(go != null, "no active object " + name);
		if (value == null) go.SendMessage(message); else go.SendMessage(message, value);
	}

	// A tap as the host hands it: it must reach an active button that takes taps.
	protected static void Tap(string name) { Assert.True(Program.Tap(name), "nothing took the tap on " + name); }

	protected static bool OnScreen(string line) { return Host.Screen().Contains(line); }

	public void Dispose()
	{
		Host.Reset(saveFolder);
		Directory.Delete(saveFolder, true);
	}
}
