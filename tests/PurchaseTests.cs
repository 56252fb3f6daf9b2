// The box's purchases (Purchaser on the billing stand-in) and its rewarded video (the ad plugin's stand-in);
// the Steam build's hints, opened without a video, one per cooldown.
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class PurchaseTests : GameTest
{
	[Fact]
	public void RemoveAdsIsRefusedUnpaidThenBoughtWhenPaidAndNoInterstitialFollows()
	{
		BootToGame();
		Scene.OpenBox("setting");
		// Purchases need the store to have initialized first.
		Assert.True(Scene.RunUntil(() => o.purchaser.m_InitializeSuccess, Engine.frameCount + 10));

		// the store answers unpaid: the prompt goes, the failure shows, nothing is saved
		Scene.TapUI("category/setting/ads/b_off");
		Scene.TapUI("box_ads(Clone)/b_ok");
		Assert.True(Scene.RunUntil(() => !o.purchaser.m_PurchaseProcessing, Engine.frameCount + 10));
		// Gives the prompt time to go and the failure box time to show.
		Scene.Run(Engine.frameCount + 30);
		Assert.Null(o.camera_ui.transform.Find("box_ads(Clone)"));
		Assert.NotNull(o.camera_ui.transform.Find("box_purchase_success(Clone)"));
		Assert.Equal(Data.ON, o.d.ads);
		// With ON as the default, this passes both when ADS was never saved and when it was saved
		// ON.
		Assert.Equal(Data.ON, PlayerPrefs.GetInt(Data.eSAVE.ADS.ToString(), Data.ON));
		// The purchase is saved under PURCHASE followed by the type's number; OFF as the default
		// also covers nothing saved.
		Assert.Equal(Data.OFF, PlayerPrefs.GetInt(Data.eSAVE.PURCHASE.ToString() + (int)Purchaser.eTYPE.ADS, Data.OFF));

		// paid: ads off and the purchase saved, through a restart
		Scene.TapUI("box_purchase_success(Clone)/exit");
		Scene.TapUI("category/setting/ads/b_off");
		// Set before the ok tap, so the purchase that tap starts is paid.
		Store.PayNextPurchase();
		Scene.TapUI("box_ads(Clone)/b_ok");
		Assert.True(Scene.RunUntil(() => o.d.Purchase(Purchaser.eTYPE.ADS) == Data.ON, Engine.frameCount + 10));
		Assert.Equal(Data.OFF, o.d.ads);
		Assert.Equal(Data.OFF, PlayerPrefs.GetInt(Data.eSAVE.ADS.ToString(), Data.ON));

		// no interstitial on closing, nor at any later opening
		Assert.False(Scene.CloseBox());
		for (int i = 0; i < 3; i++)
		{
			Scene.OpenBox();
			Assert.False(Scene.CloseBox());
		}
		Assert.Empty(Engine.exceptions);

		// The restart reads the same prefs file, because the path was set once, in the
		// constructor.
		Engine.Quit();
		Scene.Boot();
		Scene.Run(10);
		Assert.Equal(Data.ON, o.d.Purchase(Purchaser.eTYPE.ADS));
		Assert.Equal(Data.OFF, o.d.ads);
	}

	/// <summary>
	/// Opens the box at the keys. The first time: the help mark on the first key opens its tips; after them, the mark on
	/// the hints opens theirs.
	/// </summary>
	static void OpenKeysThroughTheirTips()
	{
		Scene.OpenBox("key");
		// Two rounds: the key's tips, then the hint's.
		for (int i = 0; i < 2; i++)
		{
			Scene.TapUI(o.ui._box.help_obj);
			Scene.Run(Engine.frameCount + 60);	// the tips take a tap after 1 s
			Scene.TapUI("box_tips(Clone)");
			Scene.Run(Engine.frameCount + 60);
		}
		Assert.Equal(1, o.d.Help(Data.eHELP.KEY));
		Assert.Equal(1, o.d.Help(Data.eHELP.HINT));
	}

	[Fact]
	public void APlayedVideoOpensTheHintAfterTheKeyAndHintTips()
	{
		BootToGame();
		OpenKeysThroughTheirTips();

		// the first hint of the first key, with a video to open it
		Data.eEVENT hint = o.d.GetHint(Data.eKEY.LEGEND, 0);
		// The video must have loaded before the box offers it.
		Assert.True(Scene.RunUntil(() => o.complete_load_video, Engine.frameCount + 300));
		Scene.Run(Engine.frameCount + 120);	// the box offers a loaded video 2 s later (BoxManager.loadVideo)
		Scene.TapUI("category/key/hint/contents/hint_1");
		Scene.TapUI("category/key/video/b_play");
		// The hint opens only once the video has played.
		Assert.True(Scene.RunUntil(() => o.d.Hint(hint) == 1, Engine.frameCount + 10));
		// the prompt plays its hide out, then is off (its state back to NONE)
		GameObject prompt = o.ui._box.transform.Find("category/key/video").gameObject;
		Assert.True(Scene.RunUntil(() => !prompt.activeSelf, Engine.frameCount + 60));

		// a watched video counts as the ad: no interstitial on closing
		Assert.False(Scene.CloseBox());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void OnSteamAHintOpensWithoutAVideoThenNoneBeforeTheCooldownEnds()
	{
		// the Steam build: the inspector ticks Data.steam
		BootToGame(() => Scene.manager.GetComponent<Data>().steam = true);
		OpenKeysThroughTheirTips();

		// the first hint of the first key opens on the prompt's button, and the 300 s cooldown starts
		Data.eEVENT hint = o.d.GetHint(Data.eKEY.LEGEND, 0);
		Scene.TapUI("category/key/hint/contents/hint_1");
		Scene.TapUI("category/key/video/b_play");
		Assert.Equal(1, o.d.Hint(hint));
		// The cooldown has begun, so no further hint is valid yet.
		Assert.False(o.d.SteamIsValidOpenHint());

		// the next key's first hint, not offered during the cooldown: a tap on its row opens no prompt, no hint
		Scene.TapUI("category/key/contents/parts_2");
		Scene.Run(Engine.frameCount + 60);
		Data.eEVENT next = o.d.GetHint(Data.eKEY.WITCH_TREASURE, 0);
		Scene.TapUI("category/key/hint/contents/hint_1");
		Scene.TapUI("category/key/video/b_play");
		// Leaves time for any prompt to appear before checking that none opened the hint.
		Scene.Run(Engine.frameCount + 30);
		Assert.Equal(0, o.d.Hint(next));
		Assert.Empty(Engine.exceptions);
	}
}
