// A first run's title: the opening roll shows the level's title lines in the device's language, one after another,
// and takes no tap; then the logo (in that language) takes taps: ready, then into the game.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
	static readonly string[] JA = { "夜が来る", "島は眠る" }, EN = { "Night falls", "The island sleeps" };

	static TextSet.TitleData[] Lines(string[] lines)
	{
		return Array.ConvertAll(lines, s => new TextSet.TitleData { str = s, size = new float[] { 1f, 1f } });
	}

	[Theory]
	[InlineData(SystemLanguage.Japanese, "logo")]
	[InlineData(SystemLanguage.English, "logo_en")]
	public void OpeningRollShowsTheTitleLinesInTurnIgnoringTapsThenTheLogoTakesThem(SystemLanguage device, string logo)
	{
		SystemLanguage language = Application.systemLanguage;
		// The device language is restored in finally so later tests see their own.
		Application.systemLanguage = device;
		try
		{
			Scene.Boot(() =>
			{
				TextSet ts = Scene.manager.GetComponent<TextSet>();
				ts.title = Lines(JA);
				ts.title_en = Lines(EN);
			});
			Title title = o.camera_ui.GetComponentInChildren<Title>();
			Vector2 center = new Vector2(Screen.width / 2, Screen.height / 2);
			List<string> shown = new List<string>();
			// Bounded at 3000 frames in case the roll never ends.
			while (title.state == Title.eSTATE.OPENING && Engine.frameCount < 3000)
			{
				string text = title.GetComponentInChildren<TextMesh>().text;
				// A line stays up across many frames, so each new non-empty text is recorded once.
				if (text != "" && !shown.Contains(text))
				{
					shown.Add(text);
					Scene.Tap(center);	// taken by the title, which lets the roll go on
				}
				Engine.Frame();
			}
			// The taps neither skipped nor cut a line: every line was shown, in order, in the
			// device's language.
			Assert.Equal(device == SystemLanguage.Japanese ? JA : EN, shown);
			Assert.True(Scene.RunUntil(() => title.state == Title.eSTATE.TITLE, Engine.frameCount + 200));
			Assert.Equal(logo, title.transform.Find("logo").GetComponent<SpriteRenderer>().sprite.name);

			Scene.Tap(center);
			Assert.Equal(Title.eSTATE.READY, title.state);
			Scene.Tap(center);
			Assert.Equal(Data.eMODE.TITLE_TO_GAME, o.d.mode);
			Assert.Empty(Engine.exceptions);
		}
		finally
		{
			Application.systemLanguage = language;
		}
	}
}
