// The screen's shape: bands fill what the game's view leaves (left and right of a wide screen, above and below a tall
// one) and the UI keeps to the view; the Android back key closes what is open, then quits.
using UnityEngine;
using Xunit;

public class ScreenTests : GameTest
{
	static int Bands(string name)
	{
		int n = 0;
		// Counts only direct children of the UI camera that bear the prefab's clone name.
		foreach (Transform t in o.camera_ui.transform) if (t.name == name + "(Clone)") n++;
		return n;
	}

	/// <summary>The box icon lies in the bottom left quarter of the screen, clear of the band at the left (x) and at
	/// the bottom (y, screen points).</summary>
	static void AssertIconInView(float left, float bottom)
	{
		Vector2 icon = Scene.UIScreen(o.camera_ui.transform.Find("ui_box_icon/box_icon").gameObject);
		// InRange includes both ends.
		Assert.InRange(icon.x, left, Screen.width / 2);
		Assert.InRange(icon.y, bottom, Screen.height / 2);
	}

	static Vector2 Band(SpriteRenderer band)
	{
		return o.camera_ui.WorldToScreenPoint(band.transform.position);
	}

	[Fact]
	public void WideAndTallScreensGetTheirBandsAndTheBoxIconStillOpensTheBox()
	{
		try
		{
			// 2436/1125 is about 2.17, wider than the 1334/750 (about 1.78) the tests boot with;
			// 768/1024 is taller.
			Screen.width = 2436;	// wider than the view
			Screen.height = 1125;
			BootToGame();
			Assert.Equal(2, Bands("op_ui_band_vertical"));
			Assert.Equal(0, Bands("op_ui_band_horizontal"));
			// The icon's x must be no less than band_1's centre on screen.
			AssertIconInView(Band(o.dm.band_1).x, 0f);
			Scene.OpenBox();
			Scene.CloseBox();

			Screen.width = 768;		// turned to a tall one
			Screen.height = 1024;
			// Gives the game a few frames to see the new size and rebuild its bands.
			Scene.Run(Engine.frameCount + 3);
			Assert.Equal(0, Bands("op_ui_band_vertical"));
			Assert.Equal(2, Bands("op_ui_band_horizontal"));
			AssertIconInView(0f, Band(o.dm.band_2).y);
			// On the tall screen, band_1 sits at the horizontal centre.
			Assert.Equal(Screen.width / 2f, Band(o.dm.band_1).x, 1);	// centred
			Scene.OpenBox();
			Scene.CloseBox();
			Assert.Empty(Engine.exceptions);
		}
		finally
		{
			// Puts back the size other tests boot with, even when an assert fails.
			Screen.width = 1334;
			Screen.height = 750;
		}
	}

	static void BackKey()
	{
		// Pressed for one frame and released on the next, so the game sees a single press.
		Input.SetKey(KeyCode.Escape, true);
		Engine.Frame();
		Input.SetKey(KeyCode.Escape, false);
		Engine.Frame();
	}

	[Fact]
	public void OnAndroidTheBackKeyClosesTheBoxThenQuits()
	{
		BootToGame();
		Scene.OpenBox();
		BackKey();		// not Android: no back key
		Scene.Run(Engine.frameCount + 50);
		Assert.NotNull(o.ui._box);
		try
		{
			// Set only inside the try; the finally always sets it back.
			Application.platform = RuntimePlatform.Android;
			BackKey();
			Assert.True(Scene.RunUntil(() => o.ui._box == null, Engine.frameCount + 100));
			Assert.False(Application.quitRequested);
			// the menu key held a moment closes the box only
			Scene.OpenBox();
			// Held for 100 frames before release.
			Input.SetKey(KeyCode.Menu, true);
			Scene.Run(Engine.frameCount + 100);
			Input.SetKey(KeyCode.Menu, false);
			Assert.True(Scene.RunUntil(() => o.ui._box == null, Engine.frameCount + 100));
			Assert.False(Application.quitRequested);
			// With nothing open, the back key quits.
			BackKey();
			Assert.True(Application.quitRequested);
			Assert.Empty(Engine.exceptions);
		}
		finally
		{
			Application.platform = RuntimePlatform.LinuxPlayer;
		}
	}

	[Fact]
	public void OnAndroidTheBackKeyClosesTheSettingsOfTheSteamBuild()
	{
		// the Steam build: the inspector ticks Data.steam (no purchase prompts)
		BootToGame(() => Scene.manager.GetComponent<Data>().steam = true);
		Scene.OpenBox("setting");
		try
		{
			Application.platform = RuntimePlatform.Android;
			BackKey();
			Assert.True(Scene.RunUntil(() => o.ui._box == null, Engine.frameCount + 100));
			Assert.Empty(Engine.exceptions);
		}
		finally
		{
			Application.platform = RuntimePlatform.LinuxPlayer;
		}
	}
}
