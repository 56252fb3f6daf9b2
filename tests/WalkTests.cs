// Walking between areas: a tap on stairs walks the hero along the road to their foot and up them; at their top the
// hero changes layer (CHG_FOCUS) onto the next layer's road. There a tap on a house with an interior walks the hero to
// its door (INDOOR), where the interior is made and the hero is indoors.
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
			Area.ViaInspector top = Level.Point(0f, 0f, Area.Via.eTYPE.CHG_FOCUS);
			top.chg_focus = L + 1;
			top.chg_pos = new Vector2(10f, Scene.ROAD_Y[L + 1]);
			top.arrival_area_str = "Layer_" + (L + 2) + "/road";
			stairs = Level.Touched(new GameObject("stairs"), L, Area.eTYPE.STAIRS, 10f, Scene.ROAD_Y[L] + 5f, top);
			stairs._u_layer = L + 1;
			// the interior: an area prefab (out of the scene)
			GameObject indoor = new GameObject("house_4_1_indoor");
			indoor.AddComponent<SpriteRenderer>();
			Resources.Add("prefabs/" + indoor.name, indoor);
			house = Level.Touched(Scene.manager.transform.Find("Layer_" + (L + 2) + "/house_4_1").gameObject, L + 1,
				Area.eTYPE.BUILDING, 4f, Scene.ROAD_Y[L + 1] + 5f, Level.Point(0f, 0f, Area.Via.eTYPE.INDOOR));
			house._indoor_prefab = indoor.AddComponent<Area>();
		});
		Hero hero = o.GetHero();

		Level.Tap(stairs);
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
}
