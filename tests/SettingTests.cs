// The box's settings: sound off and on, the language (the box's texts follow it), kept for the next run.
using UnityEngine;
using Xunit;

public class SettingTests : GameTest
{
	/// <summary>Boots with the setting category's name as the level holds it (Japanese and English), into GAME.</summary>
	static void BootWithCategoryName()
	{
		BootToGame(() =>
		{
			TextSet ts = Scene.manager.GetComponent<TextSet>();
			ts.box_category[(int)BoxManager.eCATEGORY.SETTING].name = "設定";
			ts.box_category_en[(int)BoxManager.eCATEGORY.SETTING].name = "Settings";
		});
	}

	static string CategoryName()
	{
		return o.ui._box.transform.Find("category/name").GetComponent<TextMesh>().text;
	}

	[Fact]
	public void SoundOffAndOnSetTheVolumeTheLanguageChangesTheBoxTextsAndIsKeptAfterARestart()
	{
		BootWithCategoryName();
		Scene.OpenBox("setting");
		// Before any language is chosen, the box shows the English name.
		Assert.Equal("Settings", CategoryName());

		// Each sound button sets the listener's volume and saves it at once, as 0 or 1 under the
		// VOLUME key.
		Scene.TapUI("category/setting/sound/b_off");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(0, PlayerPrefs.GetInt(Data.eSAVE.VOLUME.ToString()));
		Scene.TapUI("category/setting/sound/b_on");
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal(1, PlayerPrefs.GetInt(Data.eSAVE.VOLUME.ToString()));

		Scene.TapUI("category/setting/lang/b_ja");
		Assert.Equal(Data.eLANG.JA, o.d.lang);
		Assert.Equal("設定", CategoryName());
		Assert.Equal((int)Data.eLANG.JA, PlayerPrefs.GetInt(Data.eSAVE.LANG.ToString()));
		Scene.CloseBox();
		// The quit ends this run, so the next boot has only the saved prefs to read the language
		// from.
		Engine.Quit();

		BootWithCategoryName();	// resumes in GAME: a moment for the UI to take its place
		Scene.Run(10);
		Assert.Equal(Data.eLANG.JA, o.d.lang);
		Scene.OpenBox("setting");
		Assert.Equal("設定", CategoryName());
		Assert.Empty(Engine.exceptions);
	}
}
