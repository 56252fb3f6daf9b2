// Walking between areas: a tap on stairs walks the hero along the road to their foot and up them; at their top the
// hero changes layer (CHG_FOCUS) onto the next layer's road. There a tap on a house with an interior walks the hero to
// its door (INDOOR), where the interior is made and the hero is indoors. Standing, the hero plays a stay clip again
// at its end (also its only one); characters above the hero on its road sort behind it, the nearest first.
using UnityEngine;
using Xunit;

public class WalkTests : GameTest
{
	const int L = Scene.START_LAYER;

	[Fact]
	public void StairsTakeTheHeroToTheNextLayersRoadAHouseThereTakesTheHeroIndoors()
	{
		Area stairs = null, house = null;
		BootToGame(() =>
		{
			// The stairs' top point: a change of focus to layer L + 1, placing the hero at x 10 on
			// that layer's road.
			Area.ViaInspector top = Level.Point(0f, 0f, Area.Via.eTYPE.CHG_FOCUS);
			top.chg_focus = L + 1;
			top.chg_pos = new Vector2(10f, Scene.ROAD_Y[L + 1]);
			// Layer names count from 1, so layer index L + 1 is Layer_(L + 2).
			top.arrival_area_str = "Layer_" + (L + 2) + "/road";
			stairs = Level.Touched(new GameObject("stairs"), L, Area.eTYPE.STAIRS, 10f, Scene.ROAD_Y[L] + 5f, top);
			stairs._u_layer = L + 1;
			// the interior: an area prefab (out of the scene)
			GameObject indoor = new GameObject("house_4_1_indoor");
			indoor.AddComponent<SpriteRenderer>();
			// Also added to the resources, under the interior's name, beside the house's
			// _indoor_prefab.
			Resources.Add("prefabs/" + indoor.name, indoor);
			house = Level.Touched(Scene.manager.transform.Find("Layer_" + (L + 2) + "/house_4_1").gameObject, L + 1,
				Area.eTYPE.BUILDING, 4f, Scene.ROAD_Y[L + 1] + 5f, Level.Point(0f, 0f, Area.Via.eTYPE.INDOOR));
			house._indoor_prefab = indoor.AddComponent<Area>();
		});
		Hero hero = o.GetHero();

		Level.Tap(stairs);
		// The hero stands again once it is up the stairs and on the new road.
		Assert.True(Scene.RunUntil(() => hero._state == Character.eSTATE.STAY, Engine.frameCount + 1000), Scene.Status());
		Assert.Equal(L + 1, o.d.Focus(Character.eTYPE.HERO));
		Assert.Same(o.layer[L + 1].transform, hero.transform.parent);
		Assert.Same(o.layer[L + 1].transform.Find("road").GetComponent<Area>(), hero._ad.current);

		Level.Tap(house);
		Assert.True(Scene.RunUntil(() => hero._state == Character.eSTATE.STAY, Engine.frameCount + 1000), Scene.Status());
		Assert.Equal(Data.eAREA.INDOOR, o.d.Area(Character.eTYPE.HERO));
		Assert.NotNull(house._indoor);
		Assert.Same(house._indoor, hero._ad.current);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AHeroWithOneStayClipPlaysItAgainWhileStanding()
	{
		BootToGame(() =>
		{
			Hero h = Scene.manager.transform.Find("Layer_" + (L + 1) + "/hero").GetComponent<Hero>();
			// Only the first clip is kept, so the next stay clip can only be that same one.
			h._clip_stay = h._clip_stay[..1];
			h._clip_stay_wind = h._clip_stay_wind[..1];
		});
		Hero hero = o.GetHero();
		Assert.True(Scene.RunUntil(() => hero._animator.GetCurrentAnimatorStateInfo(0).IsName(hero._clip_stay[0].name), Engine.frameCount + 500), Scene.Status());
		Scene.Run(Engine.frameCount + 200);	// its end and the next
		Assert.True(hero._animator.GetCurrentAnimatorStateInfo(0).IsName(hero._clip_stay[0].name), Scene.Status());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void CharactersAboveTheHeroSortBehindItTheNearestFirst()
	{
		BootToGame();
		Hero hero = o.GetHero();
		Character near = o.character[(int)Character.eTYPE.MATURE_MOTHER], far = o.character[(int)Character.eTYPE.WOODCUTTER];
		// A higher y is above the hero on its road. The mother is nearer than the woodcutter.
		near.transform.localPosition = hero.transform.localPosition + new Vector3(1f, 1f, 0f);
		far.transform.localPosition = hero.transform.localPosition + new Vector3(2f, 2f, 0f);
		o.layer[L].Sort();	// no caller in the scripts: called as the scene's own hook would
		// One step behind per place: the nearest just behind the hero, the farther one behind
		// that.
		Assert.Equal(hero._sprite.sortingOrder - 1, near._sprite.sortingOrder);
		Assert.Equal(hero._sprite.sortingOrder - 2, far._sprite.sortingOrder);
		Assert.Empty(Engine.exceptions);
	}
}
