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

	// The title's Go twice: the store connects, then the shop opens.
	protected void OpenShop()
	{
		StartTitle();
		Send("Title", "OnGoClick");
		Host.Run(0.5f);
	}

	protected static GameObject Find(string name) { return GameObject.Find(name); }

	protected static void Send(string name, string message, object value = null)
	{
		GameObject go = GameObject.Find(name);
		Assert.True(go != null, "no active object " + name);
		if (value == null) go.SendMessage(message); else go.SendMessage(message, value);
	}

	protected static bool OnScreen(string line) { return Host.Screen().Contains(line); }

	public void Dispose()
	{
		Host.Reset(saveFolder);
		Directory.Delete(saveFolder, true);
	}
}
