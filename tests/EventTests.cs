// The event queue shows text through Narration and Notice and goes on when they report back.
using UnityEngine;
using Xunit;

public class EventTests : GameTest
{
	/// <summary>
	/// Static readonly, so it is taken once when the class first initializes; a later change to the
	/// screen size does not move it.
	/// </summary>
	static readonly Vector2 CENTER = new Vector2(Screen.width / 2, Screen.height / 2);

	// Runs the frames a page's text takes to fade in (0.5 s) and a little more.
	static void Settle()
	{
		// Run takes the frame to stop at, not a count of frames, so the target is offset from the
		// current frame.
		Scene.Run(Engine.frameCount + 40);
	}

	[Fact]
	public void TwoPageNarrationAdvancesByTapsThenTheQueueGoesOn()
	{
		BootToGame();
		TextSet.NarrationData letter = o.ts.narration_data[49];	// READ_LETTER's narration
		// Both text and text_en get the pages, so the same two show whichever the game reads.
		letter.text = letter.text_en = new string[] { "page 1", "page 2" };
		TextMesh text = o.narration.transform.FindChild("text").GetComponent<TextMesh>();
		// Taken before any tap, to check at the end that the narration took every tap and none
		// walked the hero.
		float x = o.GetHero().transform.localPosition.x;

		o.events.OccurEvent(Data.eEVENT.READ_LETTER);
		Assert.True(o.narration.visible);
		Assert.Equal("page 1", text.text);
		Scene.TapRoad(200f);	// still fading in: the tap is taken and does not turn the page
		Assert.Equal("page 1", text.text);

		Settle();
		Scene.TapRoad(200f);
		Assert.Equal("page 2", text.text);
		// The event's count stays 0 while the narration is still up, because its later steps have
		// not run.
		Assert.Equal(0, o.d.Event(Data.eEVENT.READ_LETTER));	// the queue waits on the narration

		Settle();
		Scene.TapRoad(200f);
		Assert.False(o.narration.visible);
		Assert.Equal(Narration.eSTATE.NONE, o.narration.state);
		Assert.Equal(1, o.d.Event(Data.eEVENT.READ_LETTER));	// the steps after the narration ran
		Assert.Equal(10, o.d.Key(Data.eKEY.HOPE));
		Assert.False(o.events.IsOccuringEvent());
		Assert.Equal(0, o.d.pause);
		Assert.Equal(x, o.GetHero().transform.localPosition.x, 2);	// no tap reached the road
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void NoticeTurnsPagesOnlyByItsArrowThenTheQueueGoesOn()
	{
		BootToGame();
		TextSet.NoticeData basement = o.ts.notice[(int)Notice.eTYPE.OPEN_BASEMENT];
		basement.text = basement.text_en = new string[] { "page 1", "page 2" };

		o.events.OccurEvent(Data.eEVENT.OPEN_BASEMENT);
		Assert.True(Notice.IsShowing());
		GameObject shown = o.camera_ui.transform.FindChild("notice(Clone)").gameObject;
		TextMesh text = shown.transform.FindChild("text").GetComponent<TextMesh>();
		Vector2 arrow = o.camera_ui.WorldToScreenPoint(shown.transform.FindChild("arrow_bg").position);
		Settle();
		Scene.Tap(CENTER);	// off the arrow: taken, no page turned
		Assert.Equal("page 1", text.text);

		Scene.Tap(arrow);
		Assert.Equal("page 2", text.text);
		Assert.Equal(0, o.d.Event(Data.eEVENT.OPEN_BASEMENT));

		Settle();
		Scene.Tap(arrow);
		Assert.False(Notice.IsShowing());
		Assert.Equal(1, o.d.Event(Data.eEVENT.OPEN_BASEMENT));
		Assert.False(o.events.IsOccuringEvent());
		Assert.Empty(Engine.exceptions);
	}
}
