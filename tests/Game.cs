// Tests share the game's static state (o, PlayerPrefs, the engine): one collection, never in parallel.
// Each boots a fresh scene (start/Scene.cs) on its own PlayerPrefs file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	/// <summary>
	/// A new file for each test instance, so saves never carry from one test into the next.
	/// </summary>
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");

	// What a new process of the game starts with in its static fields that hold a value or nothing yet (Utils'
	// count of box openings, o.complete_load_video...): taken once, given back before each test, a new run.
	static readonly List<KeyValuePair<FieldInfo, object>> start = new List<KeyValuePair<FieldInfo, object>>();

	static GameTest()
	{
		foreach (Type t in typeof(o).Assembly.GetTypes())
		{
			// A generic type definition has no class constructor or static fields to run or read.
			if (t.ContainsGenericParameters) continue;
			// Runs static initializers first, so the snapshot holds their values and not the
			// zeroes before them.
			RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				object v = f.GetValue(null);
				// Only null, value-type and string values are kept. Restoring a reference would
				// not undo changes made inside the object it points to; constants and readonly
				// fields are left alone.
				if (!f.IsLiteral && !f.IsInitOnly && (v == null || v is ValueType || v is string)) start.Add(new KeyValuePair<FieldInfo, object>(f, v));
			}
		}
	}

	protected GameTest()
	{
		// Set before anything loads, so this test's saves go to its own file.
		PlayerPrefs.path = prefs;
		foreach (KeyValuePair<FieldInfo, object> f in start) f.Key.SetValue(null, f.Value);
	}

	/// <summary>A fresh scene with what the level holds (level: given inside Engine.Load, after the scene is built),
	/// booted and played from the title into GAME.</summary>
	protected static void BootToGame(Action level = null)
	{
		Scene.Boot(level);
		// 3000 is the frame by which GAME must be reached.
		Assert.True(Scene.PlayToGame(3000), Scene.Status());
	}

	/// <summary>
	/// Boots with what the inspector holds for a mob: its place and what inspector sets on it, into GAME.
	/// </summary>
	protected static Mob BootToGameWithMob(Character.eTYPE type, Vector2 at, Action<Mob> inspector)
	{
		BootToGame(() =>
		{
			// Layer objects are named from 1, so layer index L is "Layer_" + (L + 1).
			GameObject go = Scene.manager.transform.Find("Layer_" + (Scene.START_LAYER + 1) + "/" + type.ToString().ToLower()).gameObject;
			Scene.manager.GetComponent<Data>().tPOS_INITIAL_VALUE[(int)type] = at;
			inspector(go.GetComponent<Mob>());
		});
		return (Mob)o.character[(int)type];
	}

	/// <summary>The register effect shows (after the camera's move for a character), stays until the tap on its
	/// arrow, then plays out and is gone.</summary>
	protected static void TapThroughRegister()
	{
		Assert.True(Scene.RunUntil(() => BoxRegister.box_register != null, Engine.frameCount + 500), Scene.Status());
		// The effect is up before its arrow takes the tap; for a character, the camera's move
		// comes first.
		Scene.Run(Engine.frameCount + 100);
		Assert.NotNull(BoxRegister.box_register);
		Assert.True(o.events.IsOccuringEvent());
		Scene.TapUI(BoxRegister.box_register.transform.Find("arrow_bg").gameObject);
		Assert.True(Scene.RunUntil(() => BoxRegister.box_register == null, Engine.frameCount + 100));
	}

	public void Dispose()
	{
		// A test that saved nothing leaves no file, hence the check.
		if (File.Exists(prefs)) File.Delete(prefs);
	}
}
