// Reaching an ending: the night runs out (4:00) with the hero as the target, the game occurs BAD_END, runs its queue
// to the end roll and records the ending; the next start is at the title with the ending's achievements.
using UnityEngine;
using Xunit;

public class EndingTests : GameTest
{
	[Fact]
	public void NightRunningOutPlaysTheBadEndToItsRollThenRecordsItAndStartsAtTheTitle()
	{
		// a player back to a game saved at 3:59
		BootToGame();
		Engine.Quit();
		PlayerPrefs.SetInt(Data.eSAVE.TIME_H.ToString(), 27);
		PlayerPrefs.SetInt(Data.eSAVE.TIME_M.ToString(), 59);
		Scene.Boot();
		foreach (TextSet.VasesTextData t in o.ts.vases_text) t.str = t.str_en = "...";	// the subtitles' texts
		Assert.True(Scene.RunUntil(Data.eMODE.GAME, 10));

		Assert.True(Scene.RunUntil(() => o.events.IsOccuringEvent(), Engine.frameCount + 600), Scene.Status());
		Assert.Equal(Data.eEVENT.BAD_END, o.events.queue_set[0].events);
		Assert.True(o.map._ending);
		Assert.True(Scene.RunUntil(() => !o.events.IsOccuringEvent(), Engine.frameCount + 3000), Scene.Status());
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
}
