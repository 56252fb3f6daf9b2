using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
	// The source under "Sound" playing the clip (the scene's clips are named "bgm_<value>", "system_<value>"...).
	static AudioSource Playing(string clip)
	{
		foreach (AudioSource s in o.sound.GetComponentsInChildren<AudioSource>(true))
			if (s.isPlaying && s.clip != null && s.clip.name == clip) return s;
		return null;
	}

	[Fact]
	public void BgmChangeFadesTheTrackOutAndTheNextInOverFrames()
	{
		BootToGame();
		Event.StartBGM(Data.eEVENT.NONE, -1, 2);		// an event script's step: WITCH at once
		AudioSource witch = Playing("bgm_2");
		Assert.Equal(1f, witch.volume);
		Assert.Null(Playing("bgm_1"));

		o.sound.ChangeBGM(SoundListener.eBGM.FIELD, 1f);	// as Mob after the prologue: FIELD over 1 s
		AudioSource field = Playing("bgm_1");
		// At 60 frames a second, 25 frames is about half of the 1 s fade, so both tracks are near
		// 0.5 and the old one still plays.
		Scene.Run(Engine.frameCount + 25);
		Assert.True(witch.isPlaying);
		Assert.InRange(witch.volume, 0.4f, 0.6f);
		Assert.InRange(field.volume, 0.4f, 0.6f);
		// 55 frames in all is past the second, so the old track has stopped and the new one is at
		// full volume.
		Scene.Run(Engine.frameCount + 30);
		Assert.False(witch.isPlaying);
		Assert.Equal(1f, field.volume);
		Assert.Equal(SoundListener.eBGM.FIELD, o.d.bgm);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TitleTapPlaysItsOneShotOnItsOwnSourceOnce()
	{
		Scene.Boot();
		Vector2 center = new Vector2(Screen.width / 2, Screen.height / 2);
		AudioSource se = null;
		// Taps only while the title takes them (TITLE or READY) and runs plain frames before that.
		// The 3000-frame bound fails on the NotNull below.
		while (se == null && Engine.frameCount < 3000)
		{
			Title title = o.camera_ui.GetComponentInChildren<Title>();
			if (title != null && (title.state == Title.eSTATE.TITLE || title.state == Title.eSTATE.READY)) Scene.Tap(center);
			else Engine.Frame();
			// The clip name is built from the enum's number.
			se = Playing("system_" + (int)SoundListener.eSYSTEM_SE.TITLE_TO_GAME);
		}
		Assert.NotNull(se);
		Assert.NotNull(Playing("bgm_1"));		// the BGM goes on
		Scene.Run(Engine.frameCount + 60);		// the clip is 1 s
		Assert.False(se.isPlaying);
		Assert.NotNull(Playing("bgm_1"));
	}

	[Fact]
	public void SameTrackGoesOnUnlessForcedBoxLowersItAndAStoppedTrackIsKeptToResumeAndSave()
	{
		BootToGame();
		// A few frames in, the track's time is past zero, so a restart would show.
		Scene.Run(Engine.frameCount + 10);
		AudioSource field = Playing("bgm_1");
		float t = field.time;
		o.sound.ChangeBGM(SoundListener.eBGM.FIELD, 0f, false);	// as an area on arrival: goes on
		Assert.Same(field, Playing("bgm_1"));
		// The same source with its time unchanged means the track was not restarted.
		Assert.Equal(t, field.time);
		Event.StartBGM(Data.eEVENT.NONE, -1, 1);					// forced: from the start
		Assert.Equal(0f, Playing("bgm_1").time);

		o.sound.SetBGMVolume(true);		// the box lowers it and restores it
		// Lowered but not silenced: strictly between zero and full.
		Assert.InRange(Playing("bgm_1").volume, 0.01f, 0.9f);
		o.sound.SetBGMVolume(false);
		Assert.Equal(1f, Playing("bgm_1").volume);

		Event.StartBGM(Data.eEVENT.NONE, -1, 11);	// the highest raw number the scripts pass
		Assert.NotNull(Playing("bgm_11"));
		o.sound.StopFadeoutBGM();					// route STOP_BGM
		Scene.Run(Engine.frameCount + 60);
		Assert.Null(Playing("bgm_11"));
		// A faded-out track stays in the data as the one to resume and save.
		Assert.Equal((SoundListener.eBGM)11, o.d.bgm);
		o.sound.ChangeBGM(o.d.bgm, 0f);				// route RESUME_BGM
		Assert.Equal(1f, Playing("bgm_11").volume);

		Engine.Quit();
		// Saved as the raw number under the plain key "BGM".
		Assert.Equal(11, PlayerPrefs.GetInt("BGM"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void BgmReverbIsOnDownTheWellAndOffBackOnTheRoad()
	{
		// the hero's road as the inspector holds a well on it: the way down at x 6, back up at x 8
		float y = Scene.ROAD_Y[Scene.START_LAYER];
		BootToGame(() =>
		{
			Area road = Scene.manager.transform.Find("Layer_" + (Scene.START_LAYER + 1) + "/road").GetComponent<Area>();
			Area.ViaInspector down = Scene.RoutePoint(6f, y), up = Scene.RoutePoint(8f, y);
			down.chg_collider_area = Data.eAREA.WELL;
			up.chg_collider_area = Data.eAREA.ROAD;
			road.via_inspector = new Area.ViaInspector[] { road.via_inspector[0], down, up, road.via_inspector[1] };
			road._category = Data.eAREA.ROAD | Data.eAREA.WELL;	// it takes taps in both
		});
		Assert.Equal(new[] { false, false }, Reverb());

		Walk(3f);	// past the way down
		Assert.Equal(Data.eAREA.WELL, o.d.Area(Character.eTYPE.HERO));
		Assert.Equal(new[] { true, true }, Reverb());
		Walk(3f);	// past the way up
		Assert.Equal(Data.eAREA.ROAD, o.d.Area(Character.eTYPE.HERO));
		Assert.Equal(new[] { false, false }, Reverb());
		Assert.Empty(Engine.exceptions);
	}

	// The reverb filter of each BGM source: on or off.
	static bool[] Reverb()
	{
		// Both BGM sources are checked, because each carries its own filter.
		return System.Array.ConvertAll(new[] { "bgm_0", "bgm_1" }, n => o.sound.transform.Find(n).GetComponent<AudioReverbFilter>().enabled);
	}

	// A tap on the road dx beside the hero, then the walk there.
	static void Walk(float dx)
	{
		float x = o.GetHero().transform.localPosition.x + dx;
		Scene.Tap(Camera.main.WorldToScreenPoint(o.GetHero().transform.position + new Vector3(dx, 0f, 0f)));
		Assert.True(Scene.RunUntil(() => Mathf.Abs(o.GetHero().transform.localPosition.x - x) < 0.1f, Engine.frameCount + 1000), Scene.Status());
	}
}
