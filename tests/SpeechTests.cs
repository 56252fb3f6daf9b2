using UnityEngine;
using Xunit;

public class SpeechTests : GameTest
{
	const Character.eTYPE MOB = Character.eTYPE.MATURE_MOTHER;
	// Beside the place where the hero's opening walk ends (the mob's collider is on within 6 of the hero).
	static readonly Vector2 AT = new Vector2(Scene.HERO_WALK + 2f, Scene.ROAD_Y[Scene.START_LAYER]);

	Mob mob;
	TextMesh text;
	SpriteRenderer frame;

	/// <summary>
	/// Boots the scene with what the inspector holds for the mob (its place beside the hero, two serifs,
	/// the talk data and the route given) and plays into GAME.
	/// </summary>
	void BootToGame(Character.TalkData talk, params Character.Via[] route)
	{
		mob = BootToGameWithMob(MOB, AT, m =>
		{
			TextSet ts = Scene.manager.GetComponent<TextSet>();
			// Both language tables get the same serifs, so the texts checked hold whatever the
			// language.
			ts.serif[(int)MOB].data = ts.serif_en[(int)MOB].data = new TextSet.Serif.Data[] { Serif("one"), Serif("two two") };
			if (talk != null) m._talk_data = new Character.TalkData[] { talk };
			m._via = route;
		});
		text = mob.transform.Find("speech/text").GetComponent<TextMesh>();
		frame = mob.transform.Find("speech/frame").GetComponent<SpriteRenderer>();
	}

	static TextSet.Serif.Data Serif(string s)
	{
		TextSet.Serif.Data d = new TextSet.Serif.Data();
		d.text = s;
		d.pos = new Vector2(0f, 3f);
		d.frame_scale = Vector2.one;
		return d;
	}

	static Character.MetaText Line(int index, int limit, float guard)
	{
		Character.MetaText t = new Character.MetaText(index, limit, guard);
		// The line occurs no event and has a blank talk animation.
		t.occur_event = new System.Collections.Generic.List<Data.eEVENT>();
		t.talk_animation = new Character.MetaText.TalkAnimation();
		return t;
	}

	// The hero's talk with the mob: "one" (then a 0.5 s guard), "two two"; each stays until the tap.
	static Character.TalkData Talk()
	{
		Character.TalkData talk = new Character.TalkData();
		talk.type = Character.TalkData.eTYPE.SEQUENTIAL;
		// The indexes point into the serifs set at boot (0 is "one", 1 is "two two"). A limit of
		// -1 keeps the line up until a tap.
		talk.text = new Character.MetaText[] { Line(0, -1, 0.5f), Line(1, -1, 0f) };
		return talk;
	}

	// The scene's own route steps (blank as the inspector's new entries).
	static Character.Via Step(Character.Via.eTYPE type)
	{
		return Scene.Step(type, Character.Via.eACTION.NONE, AT, 0f);
	}

	static Character.Via Finish()
	{
		return Scene.Finish(AT);
	}

	string Shown()
	{
		// Text counts as shown only while its frame is drawn. A hidden frame reads as null even if
		// the mesh keeps old text.
		return frame.enabled ? text.text : null;
	}

	void Tap()
	{
		// The map moves the layers, so the point is converted from the mob's world position on
		// each tap.
		Scene.Tap(Camera.main.WorldToScreenPoint(mob.transform.position + new Vector3(0f, 1f, 0f)));
	}

	void Run(float seconds)
	{
		// Seconds become frames at the current step: 1 s at a 1/60 step is 60 frames.
		Scene.Run(Engine.frameCount + Mathf.RoundToInt(seconds / Time.deltaTime));
	}

	[Fact]
	public void TappedMobTalksTwoSerifsEachShownAfterTheTapThatEndsTheOneBefore()
	{
		BootToGame(Talk(), Finish());

		Tap();									// Manager -> Character.Talk
		Assert.True(mob._talking, Scene.Status());
		Assert.True(o.GetHero().IsTalking());
		Run(1f);								// a blank 0.5 s, then "one" typed out
		Assert.Equal("one", Shown());
		Run(3f);								// stays until the tap
		Assert.Equal("one", Shown());

		Tap();									// UI -> Mob.ResumeTalk
		Assert.Null(Shown());
		Run(0.3f);								// the first line's guard
		Assert.Null(Shown());
		// That makes 0.6 s in all, past the 0.5 s guard, so the second line is typing.
		Run(0.3f);
		Assert.StartsWith("t", Shown());
		Tap();									// while typing: not cut
		Run(1f);
		Assert.Equal("two two", Shown());

		Tap();
		Run(0.1f);
		Assert.Null(Shown());
		Assert.False(mob._talking);
		Assert.False(o.GetHero().IsTalking());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TappedMobWhoseOnlyTalkWaitsForAnEventSaysNothingUntilItHappens()
	{
		Character.TalkData talk = Talk();
		talk.events = new System.Collections.Generic.List<Data.eEVENT> { Data.eEVENT.TWO_MOTHER_STATUE };
		BootToGame(talk, Finish());

		// bounded: the search for the talk must end
		Assert.True(System.Threading.Tasks.Task.Run(Tap).Wait(10000), "the tap does not return");
		Assert.False(mob._talking);
		Run(1f);
		Assert.Null(Shown());

		// Once the awaited event is on, the same tap starts the talk.
		o.d.SetEvent(Data.ON, Data.eEVENT.TWO_MOTHER_STATUE, false);
		Tap();
		Assert.True(mob._talking, Scene.Status());
		Run(1f);
		Assert.Equal("one", Shown());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void RouteTalkShowsEachSerifAloneForItsLimitThenWaitsItsGuardAndTheHerosTalkCutsIn()
	{
		Character.Via talk = Step(Character.Via.eTYPE.TALK);
		// The indexes are reversed, so the route says "two two" first and then "one". Each line
		// has a 1 s limit and a 0.5 s guard.
		talk.text_list = new Character.MetaText[] { Line(1, 1, 0.5f), Line(0, 1, 0.5f) };
		talk.event_list = new Character.Via.EventList[] { new Character.Via.EventList(), new Character.Via.EventList() };
		// The route is: 0 a finish, 1 the talk step, 2 a finish. Trigger(1) starts at the talk
		// step, and 2 is where it stands after it.
		BootToGame(Talk(), Finish(), talk, Finish());

		mob.Trigger(1);							// as an event's TRIGGER step
		Run(1.4f);								// typed out in 0.55 s, then stays its 1 s, alone
		Assert.Equal("two two", Shown());
		Run(0.4f);								// then its 0.5 s guard
		Assert.Null(Shown());
		Run(1f);
		Assert.Equal("one", Shown());
		Assert.Equal(1, o.d.ViaIndex(MOB));
		Run(1.5f);								// the last one's limit and guard end the step
		Assert.Null(Shown());
		Assert.Equal(2, o.d.ViaIndex(MOB));

		mob.Trigger(1);							// again, and the hero talks to it meanwhile: the talk cuts in
		Run(0.3f);
		Assert.StartsWith("t", Shown());
		Tap();
		Assert.True(mob._talking);
		Assert.Null(Shown());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void RouteTriggerStepWithTheFinishIdEndsTheRoute()
	{
		Character.Via finish = Step(Character.Via.eTYPE.TRIGGER);
		finish.trigger_ch = MOB;
		finish.trigger_id = Character.eTRIGGER_ID.FINISH;
		BootToGame(Talk(), Finish(), finish, Finish());

		mob.Trigger(1);							// as an event's TRIGGER step
		Run(1f);
		// -1 means the route has ended, rather than moved on to step 2.
		Assert.Equal(-1, o.d.ViaIndex(MOB));
		Assert.Empty(Engine.exceptions);
	}
}
