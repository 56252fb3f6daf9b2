// Reaching an ending: the night runs out (4:00) with the hero as the target, the game occurs BAD_END, runs its queue
// to the end roll and records the ending; the next start is at the title with the ending's achievements. Or the box's
// retry (tapped through the help circle over it, then confirmed) brings the title back for a second night.
using UnityEngine;
using Xunit;

public class EndingTests : GameTest
{
	/// <summary>A player back to a game saved at 3:59: the night runs out, the bad end plays to its end.</summary>
	void PlayToBadEnd()
	{
		BootToGame();
		Engine.Quit();
		PlayerPrefs.SetInt(Data.eSAVE.TIME_H.ToString(), 27);
		PlayerPrefs.SetInt(Data.eSAVE.TIME_M.ToString(), 59);
		Scene.Boot();
		Assert.True(Scene.RunUntil(Data.eMODE.GAME, 10));

		Assert.True(Scene.RunUntil(() => o.events.IsOccuringEvent(), Engine.frameCount + 600), Scene.Status());
		Assert.Equal(Data.eEVENT.BAD_END, o.events.queue_set[0].events);
		Assert.True(o.map._ending);
		Assert.True(Scene.RunUntil(() => !o.events.IsOccuringEvent(), Engine.frameCount + 3000), Scene.Status());
	}

	[Fact]
	public void NightRunningOutPlaysTheBadEndToItsRollThenRecordsItAndStartsAtTheTitle()
	{
		PlayToBadEnd();
		Assert.Equal("BAD END", Event.endroll_text.GetComponent<TextMesh>().text);
		Assert.Equal(Data.eMODE.TITLE, o.d.mode);
		Assert.Equal(1, o.d.Event(Data.eEVENT.BAD_END));
		Assert.Equal(1, PlayerPrefs.GetInt(Data.eSAVE.EVENT.ToString() + (int)Data.eEVENT.BAD_END, 0));
		Assert.Equal(1, PlayerPrefs.GetInt(Data.eSAVE.ACHIEVEMENT.ToString() + (int)Data.eACHIEVEMENT.BAD_END, 0));
		Assert.Empty(Engine.exceptions);

		Engine.Quit();
		Scene.Boot();
		Assert.True(Scene.RunUntil(() => o.camera_ui.GetComponentInChildren<Title>() != null, 100));
		Assert.Equal(Data.eMODE.TITLE, o.d.mode);
		Assert.Equal(22, o.d.time.hour);
		Assert.Equal(1, o.d.Achievement(Data.eACHIEVEMENT.BAD_END));
		Assert.Equal(1, o.d.Achievement(Data.eACHIEVEMENT.FIRST_CLEAR));
		Assert.Empty(Engine.exceptions);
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
}
