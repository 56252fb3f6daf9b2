// The box pauses the animations that the game registers (o.am) and the fast-forward plays them at its speed;
// the interstitial ad at every third opening, through the box's opening and closing.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BoxTests : GameTest
{
	static List<Animator> Registered()
	{
		List<Animator> list = new List<Animator>();
		foreach (Character ch in o.character) if (ch != null && ch.GetComponent<Animator>() != null) list.Add(ch.GetComponent<Animator>());
		return list;
	}

	static float Time(Animator a)
	{
		return a.GetCurrentAnimatorStateInfo(0).normalizedTime;
	}

	[Fact]
	public void OpeningTheBoxPausesTheRegisteredAnimationsAndClosingResumesThem()
	{
		BootToGame();
		Animator hero = o.GetHero().GetComponent<Animator>();
		Scene.TapRoad(300f);
		Assert.True(Scene.RunUntil(() => Utils.IsPlaying(hero), Engine.frameCount + 200));

		Scene.TapUI("ui_box_icon/box_icon");
		List<float> times = Registered().ConvertAll(Time);
		Scene.Run(Engine.frameCount + 50);
		Assert.Equal(times, Registered().ConvertAll(Time));

		Assert.False(Scene.CloseBox());
		float t = Time(hero);
		Scene.Run(Engine.frameCount + 3);
		Assert.NotEqual(t, Time(hero));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void FastForwardPlaysTheRegisteredAnimationsAtItsSpeedThenAtNormalSpeed()
	{
		BootToGame();
		Animator hero = o.GetHero().GetComponent<Animator>();
		Input.mousePosition = Scene.UIScreen(GameObject.Find("first_forward"));
		Input.SetMouseButton(0, true);
		// held: the hero plays its stay clip over again meanwhile (Utils.Play at speed 1)
		Scene.Run(Engine.frameCount + 40);
		Assert.Equal(10, o.d.time_speed);
		Assert.All(Registered(), a => Assert.Equal(10f, a.speed));

		Input.SetMouseButton(0, false);
		Scene.Run(Engine.frameCount + 2);
		Assert.Equal(1, o.d.time_speed);
		Assert.All(Registered(), a => Assert.Equal(1f, a.speed));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void InterstitialNeverOnTheTitleThenAtEveryThirdOpeningOfTheBoxUnlessAPurchasePromptIsOpen()
	{
		// a player back after the prologue: the title shows the box icon
		PlayerPrefs.SetInt(Data.eSAVE.EVENT.ToString() + (int)Data.eEVENT.PROLOGUE, Data.ON);
		Scene.Boot();
		Assert.True(Scene.RunUntil(() => o.camera_ui.GetComponentInChildren<Title>() != null
			&& o.camera_ui.GetComponentInChildren<Title>().state == Title.eSTATE.TITLE, 3000));
		for (int i = 0; i < 3; i++)
		{
			Scene.OpenBox();
			Assert.False(Scene.CloseBox());
		}

		Assert.True(Scene.PlayToGame(6000), Scene.Status());
		int opened = 0;
		do
		{
			Scene.OpenBox();
			Assert.True(++opened <= 3);
		} while (!Scene.CloseBox());
		foreach (bool interstitial in new bool[] { false, false, true, false, false })
		{
			Scene.OpenBox();
			Assert.Equal(interstitial, Scene.CloseBox());
		}
		// the next third, closed while the purchase prompt is open: none
		Scene.OpenBox("setting");
		Scene.TapUI("category/setting/ads/b_off");
		Assert.NotNull(o.camera_ui.transform.Find("box_ads(Clone)"));
		Assert.False(Scene.CloseBox());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void KeysScrolledDownThenShownAgainHaveTheFirstKeyTappable()
	{
		// after the normal end: seven keys, scrolled by their button; the key and hint tips already seen
		PlayerPrefs.SetInt(Data.eSAVE.ACHIEVEMENT.ToString() + (int)Data.eACHIEVEMENT.NORMAL_END, Data.ON);
		PlayerPrefs.SetInt(Data.eSAVE.HELP.ToString() + (int)Data.eHELP.KEY, Data.ON);
		PlayerPrefs.SetInt(Data.eSAVE.HELP.ToString() + (int)Data.eHELP.HINT, Data.ON);
		BootToGame();
		Scene.OpenBox("key");
		// a tap on the scroll button (the stand-in's fast-forward button lies over its screen point)
		o.ui._box.Touched(o.ui._box.transform.Find("category/key/b_updown").gameObject);
		Scene.Run(Engine.frameCount + 30);
		Scene.TapUI("category_selector/item");
		Scene.Run(Engine.frameCount + 30);

		Scene.TapUI("category_selector/key");
		Scene.Run(Engine.frameCount + 30);
		Scene.TapUI("category/key/contents/parts_1");
		Assert.True(o.ui._box.transform.Find("category/key/contents/select_bg").gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);
	}
}
