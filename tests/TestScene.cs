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

	public void Dispose()
	{
		Host.Reset(saveFolder);
		Directory.Delete(saveFolder, true);
	}
}
