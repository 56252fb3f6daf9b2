// Tests share the game's static state (o, PlayerPrefs, the engine): one collection, never in parallel.
// Each boots a fresh scene (start/Scene.cs) on its own PlayerPrefs file.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");

	protected GameTest()
	{
		PlayerPrefs.path = prefs;
	}

	/// <summary>A fresh scene, booted and played from the title into GAME.</summary>
	protected void BootToGame()
	{
		Scene.Boot();
		Assert.True(Scene.PlayToGame(3000), Scene.Status());
	}

	/// <summary>
	/// Boots with what the inspector holds for a mob: its place and what inspector sets on it, into GAME.
	/// </summary>
	protected static Mob BootToGameWithMob(Character.eTYPE type, Vector2 at, Action<Mob> inspector)
	{
		Engine.Reset();
		Engine.Load(() =>
		{
			Scene.Build();
			GameObject go = Scene.manager.transform.Find("Layer_" + (Scene.START_LAYER + 1) + "/" + type.ToString().ToLower()).gameObject;
			Scene.manager.GetComponent<Data>().tPOS_INITIAL_VALUE[(int)type] = at;
			inspector(go.GetComponent<Mob>());
		});
		Assert.True(Scene.PlayToGame(3000), Scene.Status());
		return (Mob)o.character[(int)type];
	}

	public void Dispose()
	{
		if (File.Exists(prefs)) File.Delete(prefs);
	}
}
