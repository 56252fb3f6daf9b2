/*
 * Drives the game from boot through the title and opening into GAME, and checks that a later
 * Scene.Boot resumes the saved state. Each test boots, advances frames with Scene.Run or RunUntil,
 * taps, and reads state through o.d and the hero. Engine.Quit ends a run so the next boot starts
 * from what that run saved. One test raises Data.version from the inspector's value to 2 and
 * expects a whole resume. It then deletes the prefs file and expects a first run that reaches the
 * title.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void BootsToTitleThenPlaysIntoGameAndResumesThereAfterQuit()
	{
		Scene.Boot();
		// Frame limits are absolute frame numbers, so right after boot this runs up to frame 100.
		Scene.Run(100);
		Assert.Equal(Data.eMODE.TITLE, o.d.mode);

		Assert.True(Scene.PlayToGame(3000), Scene.Status());
		Assert.Equal(Character.eTYPE.HERO, o.d.target);
		float x = o.GetHero().transform.localPosition.x;
		// The clock is taken as minutes since midnight so the check holds across an hour change:
		// 9:58 gives 598, 10:03 gives 603.
		int minutes = o.d.time.hour * 60 + o.d.time.minute;
		Scene.TapRoad(200f);
		// The current frame count is added because the limit is absolute.
		Scene.Run(Engine.frameCount + 3000);
		Assert.True(o.GetHero().transform.localPosition.x > x + 1f, Scene.Status());
		Assert.True(o.d.time.hour * 60 + o.d.time.minute > minutes, Scene.Status());
		x = o.GetHero().transform.localPosition.x;
		Assert.Empty(Engine.exceptions);
		Engine.Quit();

		Scene.Boot();
		Scene.Run(10);
		Assert.Equal(Data.eMODE.GAME, o.d.mode);
		// Equal to two decimal places, so the rounding in the saved position does not fail the
		// check.
		Assert.Equal(x, o.GetHero().transform.localPosition.x, 2);
	}

	[Fact]
	public void OpeningCentresATargetChosenAtTheTitleThenReachesTheGame()
	{
		// a player back after the prologue with the mother registered: the title shows the box icon
		const Character.eTYPE MOB = Character.eTYPE.MATURE_MOTHER;
		// Keys are the save name followed by the enum's number, one key per event or character.
		PlayerPrefs.SetInt(Data.eSAVE.EVENT.ToString() + (int)Data.eEVENT.PROLOGUE, Data.ON);
		PlayerPrefs.SetInt(Data.eSAVE.CHARACTER_REG.ToString() + (int)MOB, Data.ON);
		Scene.Boot();
		Assert.True(Scene.RunUntil(() => o.camera_ui.GetComponentInChildren<Title>() != null
			&& o.camera_ui.GetComponentInChildren<Title>().state == Title.eSTATE.TITLE, 3000));
		Scene.OpenBox();
		Scene.TapUI("category/character/container/parts_2");	// registered ones first: the hero, the mother
		Scene.Run(Engine.frameCount + 30);
		Scene.TapUI("category/character/container/desc/target_mark");
		Scene.CloseBox();
		Assert.Equal(MOB, o.map._target._type);

		Vector2 center = new Vector2(Screen.width / 2, Screen.height / 2);
		Scene.Tap(center);	// ready
		Scene.Tap(center);	// start
		Assert.Equal(Data.eMODE.TITLE_TO_GAME, o.d.mode);
		// The pan toward the chosen target takes place in OPENING, so the distance is checked as
		// soon as that mode starts.
		Assert.True(Scene.RunUntil(Data.eMODE.OPENING, Engine.frameCount + 1000), Scene.Status());
		// the pan brought it to where the map keeps its target
		Assert.InRange(Vector2.Distance(o.map._character_set_pos, o.character[(int)MOB].transform.position), 0f, 0.1f);
		Assert.True(Scene.PlayToGame(Engine.frameCount + 1000), Scene.Status());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ASaveOfTheVersionBeforeResumesWholeUnderTheNextAndAFirstRunUnderItReachesTheTitle()
	{
		BootToGame();	// the inspector's version 0
		Scene.TapRoad(200f);
		Scene.Run(Engine.frameCount + 300);
		float x = o.GetHero().transform.localPosition.x;
		int minutes = o.d.time.hour * 60 + o.d.time.minute;
		Engine.Quit();

		BootVersion(2);
		Scene.Run(10);
		Assert.Equal(Data.eMODE.GAME, o.d.mode);
		Assert.Equal(x, o.GetHero().transform.localPosition.x, 2);
		Assert.Equal(minutes, o.d.time.hour * 60 + o.d.time.minute);
		Assert.Equal(2, PlayerPrefs.GetInt(Data.eSAVE.VERSION.ToString()));
		Assert.Empty(Engine.exceptions);

		// With the file deleted and the path set again, the next boot finds no saved keys.
		File.Delete(prefs);
		PlayerPrefs.path = prefs;	// a first run: no prefs
		BootVersion(2);
		Assert.True(Scene.RunUntil(() => o.camera_ui.GetComponentInChildren<Title>() != null
			&& o.camera_ui.GetComponentInChildren<Title>().state == Title.eSTATE.TITLE, 3000));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void OpeningWithTheHeroAsTargetLeavesTheLayersColoursWhole()
	{
		// until the witch's opening ends, the opening's camera size is the one the title's roll ends at
		Scene.Boot();
		Assert.True(Scene.RunUntil(() => o.camera_ui.GetComponentInChildren<Title>() != null
			&& o.camera_ui.GetComponentInChildren<Title>().state == Title.eSTATE.TITLE, 3000));
		Vector2 center = new Vector2(Screen.width / 2, Screen.height / 2);
		Scene.Tap(center);	// ready
		Scene.Tap(center);	// start
		Assert.True(Scene.RunUntil(Data.eMODE.OPENING, Engine.frameCount + 1000), Scene.Status());
		Func<bool> nan = () => Array.Exists(o.sil, s => s.data.Exists(d => float.IsNaN(d.sprite.color.r)));
		// Stops at the first NaN or when OPENING ends, so the assert below reports the first bad
		// frame.
		Assert.True(Scene.RunUntil(() => nan() || o.d.mode != Data.eMODE.OPENING, Engine.frameCount + 3000), Scene.Status());
		Assert.False(nan());
		Assert.True(Scene.PlayToGame(Engine.frameCount + 1000), Scene.Status());
		Assert.Empty(Engine.exceptions);
	}

	static void BootVersion(int version)
	{
		// Setting the version in the boot callback overrides the value the inspector holds.
		Scene.Boot(() => Scene.manager.GetComponent<Data>().version = version);
	}
}
