// Reaching an ending: the night runs out (4:00) with the hero as the target, the game occurs BAD_END, runs its queue
// to the end roll and records the ending; the next start is at the title with the ending's achievements. Or the hero
// walks onto the road's ending point (ENDING) and the keys pick the end: with the diary's at 100, its sad end; with none,
// the lonely sad end, whose second roll line types out letter by letter after the first faded out. Or the
// box's retry (tapped through the help circle over it, then confirmed) brings the title back for a second night; during
// a night it asks too (cancel keeps the night), then starts the night again: items and keys reset, registrations kept.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EndingTests : GameTest
{
	/// <summary>A player back to a game saved with what save sets; the level holds what inspector gives it.</summary>
	void BootToSavedGame(Action save, Action inspector)
	{
		BootToGame();
		Engine.Quit();
		save();
		Scene.Boot(inspector);
		Assert.True(Scene.RunUntil(Data.eMODE.GAME, 10));
		Scene.Run(1);	// the first frame places the camera on the hero and the UI on the screen
	}

	/// <summary>A player back to a game saved at 3:59 (and with what save sets; the level holds what inspector gives
	/// it): the night runs out, the bad end plays to its end.</summary>
	void PlayToBadEnd(Action save = null, Action inspector = null)
	{
		BootToSavedGame(() =>
		{
			PlayerPrefs.SetInt(Data.eSAVE.TIME_H.ToString(), 27);
			PlayerPrefs.SetInt(Data.eSAVE.TIME_M.ToString(), 59);
			save?.Invoke();
		}, inspector ?? (() => { }));

		Assert.True(Scene.RunUntil(() => o.events.IsOccuringEvent(), Engine.frameCount + 600), Scene.Status());
		Assert.Equal(Data.eEVENT.BAD_END, o.events.queue_set[0].events);
		Assert.True(o.map._ending);
		Assert.True(Scene.RunUntil(() => !o.events.IsOccuringEvent(), Engine.frameCount + 3000), Scene.Status());
	}

	/// <summary>The ending played to its end roll and is recorded (its event and achievement saved); the next run starts
	/// at the title at 22:00, with the achievement.</summary>
	static void AssertRecordedAndNextRunAtTheTitle(string roll, Data.eEVENT ending, Data.eACHIEVEMENT achievement)
	{
		Assert.Equal(roll, Event.endroll_text.GetComponent<TextMesh>().text);
		Assert.Equal(Data.eMODE.TITLE, o.d.mode);
		Assert.Equal(1, o.d.Event(ending));
		Assert.Equal(1, PlayerPrefs.GetInt(Data.eSAVE.EVENT.ToString() + (int)ending, 0));
		Assert.Equal(1, PlayerPrefs.GetInt(Data.eSAVE.ACHIEVEMENT.ToString() + (int)achievement, 0));
		Assert.Empty(Engine.exceptions);

		Engine.Quit();
		Scene.Boot();
		Assert.True(Scene.RunUntil(() => o.camera_ui.GetComponentInChildren<Title>() != null, 100));
		Assert.Equal(Data.eMODE.TITLE, o.d.mode);
		Assert.Equal(22, o.d.time.hour);
		Assert.Equal(1, o.d.Achievement(achievement));
	}

	[Fact]
	public void NightRunningOutPlaysTheBadEndToItsRollThenRecordsItAndStartsAtTheTitle()
	{
		PlayToBadEnd();
		AssertRecordedAndNextRunAtTheTitle("BAD END", Data.eEVENT.BAD_END, Data.eACHIEVEMENT.BAD_END);
		Assert.Equal(1, o.d.Achievement(Data.eACHIEVEMENT.FIRST_CLEAR));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void NightRunningOutWhileSwimmingPlaysTheSwimmingBadEndThenRecordsItsAchievement()
	{
		PlayToBadEnd(() => PlayerPrefs.SetInt(Data.eSAVE.POSE.ToString(), (int)Data.ePOSE.SWIMMING), () =>
		{
			Hero hero = Scene.manager.transform.Find("Layer_" + (Scene.START_LAYER + 1) + "/hero").GetComponent<Hero>();
			hero._clip_bad_end = hero._clip_bad_end[..3];	// stay - climb - swimming, as Hero declares them
		});
		AssertRecordedAndNextRunAtTheTitle("BAD END", Data.eEVENT.BAD_END, Data.eACHIEVEMENT.SWIM_DIE);
	}

	[Fact]
	public void TheBoxsRetryAfterAnEndingAsksThenBringsBackTheTitleWithTheEndingKept()
	{
		PlayToBadEnd();
		Scene.OpenBox();
		Assert.NotNull(o.ui._box.help_obj_retry);	// the circle points at retry
		Scene.TapUI("category/character/retry_area/b_retry");
		Scene.Run(Engine.frameCount + 30);
		Assert.NotNull(o.ui._box);	// it asks first
		Scene.TapUI("category/character/retry_area/b_retry");
		Assert.True(Scene.RunUntil(() => o.ui._box == null && o.camera_ui.GetComponentInChildren<Title>() != null, Engine.frameCount + 100));
		Assert.Equal(1, o.d.Event(Data.eEVENT.BAD_END));
		Assert.Equal(1, o.d.Achievement(Data.eACHIEVEMENT.BAD_END));

		// a second night, open to an ending again
		Assert.True(Scene.PlayToGame(Engine.frameCount + 3000), Scene.Status());
		Assert.False(o.map._ending);
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>The road's ending point right of the hero; the sad ends' trigger routes of the hero and the witch (one step back).</summary>
	static void EndingPoint()
	{
		Transform layer = Scene.manager.transform.Find("Layer_" + (Scene.START_LAYER + 1));
		float y = Scene.ROAD_Y[Scene.START_LAYER];
		Area.ViaInspector ending = Scene.RoutePoint(Scene.HERO_WALK + 3f, y);
		ending.via_type = Area.Via.eTYPE.ENDING;
		layer.Find("road").GetComponent<Area>().via_inspector =
			new Area.ViaInspector[] { Scene.RoutePoint(-Scene.ROAD_X, y), ending, Scene.RoutePoint(Scene.ROAD_X, y) };
		foreach (Character.eTYPE type in new[] { Character.eTYPE.HERO, Character.eTYPE.WITCH })
		{
			Mob m = layer.Find(type.ToString().ToLower()).GetComponent<Mob>();
			Character.Via back = Scene.Step(Character.Via.eTYPE.STOP, Character.Via.eACTION.NONE, Vector2.zero, 0f);
			back.back_to_before_trigger = true;
			m._via = new List<Character.Via>(m._via) { back }.ToArray();
			foreach (Character.eTRIGGER_ID t in new[] { Character.eTRIGGER_ID.TRIGGER_2, Character.eTRIGGER_ID.TRIGGER_3,
				Character.eTRIGGER_ID.TRIGGER_9, Character.eTRIGGER_ID.SAD_END_1, Character.eTRIGGER_ID.SAD_END_2, Character.eTRIGGER_ID.SAD_END_3 })
				m.tTRIGGER_ID[(int)t] = m._via.Length - 1;
		}
	}

	[Fact]
	public void WalkingOntoTheEndingPointWithTheDiaryKeyPlaysItsSadEndThenRecordsItAndStartsAtTheTitle()
	{
		BootToSavedGame(() => PlayerPrefs.SetInt(Data.eSAVE.KEY.ToString() + (int)Data.eKEY.DIARY, 100), EndingPoint);
		Scene.TapRoad(200f);
		Assert.True(Scene.RunUntil(() => o.events.IsOccuringEvent(), Engine.frameCount + 600), Scene.Status());
		Assert.Equal(Data.eEVENT.ENDING, o.events.queue_set[0].events);
		Assert.True(Scene.RunUntil(() => !o.events.IsOccuringEvent(), Engine.frameCount + 5000), Scene.Status());
		AssertRecordedAndNextRunAtTheTitle("SAD END", Data.eEVENT.SAD_END_2, Data.eACHIEVEMENT.SAD_END_2);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void WalkingOntoTheEndingPointWithNoKeyPlaysTheLonelySadEndItsSecondRollTypedOutAfterTheFirstFades()
	{
		BootToSavedGame(() => { }, () =>
		{
			EndingPoint();
			TextSet.VasesTextData[] roll = Scene.manager.GetComponent<TextSet>().vases_text;
			roll[10].str = roll[10].str_en = "alone";
			roll[11].str = roll[11].str_en = "0123456789";
		});
		Scene.TapRoad(200f);
		Assert.True(Scene.RunUntil(() => Event.endroll_text != null && Event.endroll_text.GetComponent<TextMesh>().text.StartsWith("0"),
			Engine.frameCount + 5000), Scene.Status());
		Scene.Run(Engine.frameCount + 1);	// the first line faded out before: the second starts again one letter at a time
		Assert.True(Event.endroll_text.GetComponent<TextMesh>().text.Trim().Length <= 2, Event.endroll_text.GetComponent<TextMesh>().text);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheBoxsRetryDuringANightCancelledChangesNothingConfirmedStartsTheNightAgainKeepingTheRegistered()
	{
		BootToSavedGame(() =>
		{
			PlayerPrefs.SetInt(Data.eSAVE.TIME_H.ToString(), 24);
			PlayerPrefs.SetInt(Data.eSAVE.TIME_M.ToString(), 30);
			PlayerPrefs.SetInt(Data.eSAVE.ITEM.ToString() + (int)Data.eITEM.STICK, 1);
			PlayerPrefs.SetInt(Data.eSAVE.KEY.ToString() + (int)Data.eKEY.DIARY, 50);
			PlayerPrefs.SetInt(Data.eSAVE.CHARACTER_REG.ToString() + (int)Character.eTYPE.WITCH, 1);
		}, () => { });
		Scene.OpenBox();
		Scene.TapUI("category/character/retry_area/b_retry");
		Scene.Run(Engine.frameCount + 30);
		Scene.TapUI("category/character/retry_area/b_cancel");
		Scene.Run(Engine.frameCount + 30);
		Assert.NotNull(o.ui._box);
		Assert.Equal(Data.eMODE.GAME, o.d.mode);
		Assert.Equal(30, o.d.time.minute);
		Assert.Equal(1, o.d.Item(Data.eITEM.STICK));
		Assert.Equal(50, o.d.Key(Data.eKEY.DIARY));

		Scene.TapUI("category/character/retry_area/b_retry");
		Scene.Run(Engine.frameCount + 30);
		Scene.TapUI("category/character/retry_area/b_retry");
		Assert.True(Scene.RunUntil(() => o.ui._box == null && o.camera_ui.GetComponentInChildren<Title>() != null, Engine.frameCount + 100));
		Assert.Equal(Data.eMODE.TITLE, o.d.mode);
		Assert.Equal(22, o.d.time.hour);
		Assert.Equal(0, o.d.time.minute);
		Assert.Equal(0, o.d.Item(Data.eITEM.STICK));
		Assert.Equal(0, o.d.Key(Data.eKEY.DIARY));
		Assert.Equal(1, o.d.CharacterReg(Character.eTYPE.WITCH));
		Assert.Empty(Engine.exceptions);
	}
}
