// Stand-in for WebMediator, the game's bridge to its native ad plugin (rewarded videos and interstitial ads).
// There is no native side here (no_native), so this class is the ad service itself. Like the plugin, it answers each
// request on a later frame by sending the callback by name to the "Manager" object (Manager.videoAdLoaded,
// videoAdFailedToLoad, videoAdPlayed, videoAdFailedToPlay, interstitialAdLoaded, interstitialAdFailedToLoad,
// interstitialAdShowed, interstitialAdFailedToShow). After Install every load succeeds; an ad plays or shows once
// per load, and without a load (or before Install) the answer is the failure callback. What is installed and loaded
// lasts as long as the process, as the native plugin's does (and the game's o.complete_load_video); the answers
// still on their way go with the scene.
using System.Collections;
using UnityEngine;

public static class WebMediator
{
	/// <summary>No native plugin is behind the bridge: the box then waits out a video's loading itself (BoxManager.LoadVideo).</summary>
	public static readonly bool no_native = true;

	static bool s_installed;
	static bool s_video;			// a rewarded video is loaded
	static bool s_interstitial;		// an interstitial is loaded

	/// <summary>Starts the ad service; testAds (the game's debug_ads) asks for test ads, which every ad here is.</summary>
	public static void Install(bool testAds)
	{
		s_installed = true;
	}

	public static void LoadVideo()
	{
		WebMediatorAds ads = Ads();
		if (ads == null)
		{
			return;
		}
		if (s_installed)
		{
			ads.Later(() => s_video = true, "videoAdLoaded");
		}
		else
		{
			ads.Later(null, "videoAdFailedToLoad");
		}
	}

	public static void PlayVideo()
	{
		WebMediatorAds ads = Ads();
		if (ads == null)
		{
			return;
		}
		if (s_video)
		{
			s_video = false;
			ads.Later(null, "videoAdPlayed");
		}
		else
		{
			ads.Later(null, "videoAdFailedToPlay");
		}
	}

	public static void LoadInterstitial()
	{
		WebMediatorAds ads = Ads();
		if (ads == null)
		{
			return;
		}
		if (s_installed)
		{
			ads.Later(() => s_interstitial = true, "interstitialAdLoaded");
		}
		else
		{
			ads.Later(null, "interstitialAdFailedToLoad");
		}
	}

	public static void ShowInterstitial()
	{
		WebMediatorAds ads = Ads();
		if (ads == null)
		{
			return;
		}
		if (s_interstitial)
		{
			s_interstitial = false;
			ads.Later(null, "interstitialAdShowed");
		}
		else
		{
			ads.Later(null, "interstitialAdFailedToShow");
		}
	}

	// The pending answers live in a hidden component on "Manager", the object the callbacks go to; it goes with the
	// scene (Engine.Reset). No "Manager", nobody to answer.
	static WebMediatorAds Ads()
	{
		GameObject manager = GameObject.Find("Manager");
		if (manager == null)
		{
			return null;
		}
		WebMediatorAds ads = manager.GetComponent<WebMediatorAds>();
		if (ads == null)
		{
			ads = manager.AddComponent<WebMediatorAds>();
		}
		return ads;
	}
}

sealed class WebMediatorAds : MonoBehaviour
{
	/// <summary>On a later frame: applies the service's change, then sends the callback to "Manager".</summary>
	internal void Later(System.Action change, string callback)
	{
		StartCoroutine(AnswerLater(change, callback));
	}

	IEnumerator AnswerLater(System.Action change, string callback)
	{
		yield return null;
		if (change != null)
		{
			change();
		}
		Engine.SendMessage(gameObject, callback, string.Empty);
	}
}
