// Switching the target in the box: the target mark on a registered character's description makes it the target when
// the box closes: the camera goes to it and follows it, and the target is saved. While the hero walks a touched route
// the mark is refused with the box's message and the target stays.
using UnityEngine;
using Xunit;

public class TargetTests : GameTest
{
	const int L = Scene.START_LAYER;

	static void TapWitchsTargetMark()
	{
		Scene.OpenBox("character");
		Scene.TapUI("category/character/container/parts_2");	// the witch: registered from the start, after the hero
		Scene.Run(Engine.frameCount + 60);
		Scene.TapUI("category/character/container/desc/target_mark");
		// Frames after each tap for the box to show the description and then the mark's result.
		Scene.Run(Engine.frameCount + 60);
	}

	[Fact]
	public void TargetMarkMakesTheCameraFollowTheCharacterAndIsSavedRefusedOnATouchedRoute()
	{
		Area path = null;
		BootToGame(() =>
		{
			// Both languages get the same text, so the message check holds in either.
			TextSet.VasesTextData refused = Scene.manager.GetComponent<TextSet>().vases_text[17];
			refused.str = refused.str_en = "not while walking";
			path = Level.Touched(new GameObject("path"), L, Area.eTYPE.TOUCHED, 10f, Scene.ROAD_Y[L] + 5f, Level.Point(0f, 0f));
		});
		Hero hero = o.GetHero();
		Character witch = o.character[(int)Character.eTYPE.WITCH];

		Level.Tap(path);
		Assert.True(hero._touched_route);
		TapWitchsTargetMark();
		Assert.Equal("not while walking", o.ui._box.transform.Find("category/character/message/prompt/desc").GetComponent<TextMesh>().text);
		Scene.CloseBox();
		// Refused: the target is still the hero after the box closes.
		Assert.Same(hero, o.map.Target());

		// Once the walk ends, the touched-route flag clears and the mark is taken.
		Assert.True(Scene.RunUntil(() => hero._state == Character.eSTATE.STAY, Engine.frameCount + 1000), Scene.Status());
		Assert.False(hero._touched_route);
		TapWitchsTargetMark();
		Scene.CloseBox();
		Assert.True(Scene.RunUntil(() => o.map.Target() == witch, Engine.frameCount + 500), Scene.Status());
		// Compared to one decimal place of a pixel.
		Assert.Equal(Screen.width / 2f, Camera.main.WorldToScreenPoint(witch.transform.position).x, 1);	// the map keeps the target in the middle
		// The hero is off the middle, so the camera follows the witch and not the hero.
		Assert.NotEqual(Screen.width / 2f, Scene.HeroScreen().x, 1);
		Assert.Equal(Character.eTYPE.WITCH, o.d.target);
		Assert.Equal((int)Character.eTYPE.WITCH, PlayerPrefs.GetInt(Data.eSAVE.TARGET.ToString(), -1));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TargetIndoorsThroughASideDoorMakesItsHousesInteriorWhenTheBoxCloses()
	{
		Area house = null;
		BootToGame(() =>
		{
			// the second house of the hero's layer is a side door of the first, whose interior is a prefab
			Transform layer = Scene.manager.transform.Find("Layer_" + (L + 1));
			house = layer.Find("house_" + (L + 1) + "_1").GetComponent<Area>();
			GameObject indoor = new GameObject("house_indoor");
			indoor.AddComponent<SpriteRenderer>();
			house._indoor_prefab = indoor.AddComponent<Area>();
			layer.Find("house_" + (L + 1) + "_2").GetComponent<Area>()._regular_entrance = house;
		});
		Character witch = o.character[(int)Character.eTYPE.WITCH];
		// The witch's data is set after boot: indoors, with indoor id 1.
		o.d.SetArea(Data.eAREA.INDOOR, Character.eTYPE.WITCH);	// the witch is in it
		o.d.SetIndoorId(1, Character.eTYPE.WITCH);

		TapWitchsTargetMark();
		Scene.CloseBox();
		Assert.True(Scene.RunUntil(() => o.map.Target() == witch, Engine.frameCount + 500), Scene.Status());
		Assert.Empty(Engine.exceptions);
		// The interior made is the first house's, reached through the side door's regular
		// entrance.
		Assert.NotNull(house._indoor);
	}
}
