// Fishing: the route of a fishing spot ends in FISHING_START; there a tap on the spot raises the rod: before the bite
// it fails (FISHING_FAILED's notice), after it a fish is caught (FISHING_FISH_FAT: registered, counted in the box).
// A tap elsewhere (the road, linked to the spot) ends fishing and walks the hero there.
using UnityEngine;
using Xunit;

public class FishingTests : GameTest
{
	/// <summary>
	/// The fishing spot is on the start layer, at X along the road.
	/// </summary>
	const int L = Scene.START_LAYER;
	const float X = 10f;

	[Fact]
	public void OnTheSpotATapBeforeTheBiteFailsAfterItCatchesAFishATapElsewhereEndsFishing()
	{
		Area spot = null;
		BootToGame(() =>
		{
			// the road links to the spot at X
			spot = Level.Touched(new GameObject("fishing"), L, Area.eTYPE.TOUCHED, X, Scene.ROAD_Y[L] + 5f,
				Level.Point(0f, 0f, Area.Via.eTYPE.FISHING_START));
			Area road = spot.transform.parent.Find("road").GetComponent<Area>();
			Area.ViaInspector link = Level.Point(X, Scene.ROAD_Y[L]);
			link.connect_area = spot;
			// The link goes between the road's two existing route points, which stay first and
			// last.
			road.via_inspector = new Area.ViaInspector[] { road.via_inspector[0], link, road.via_inspector[1] };
		});
		Hero hero = o.GetHero();

		Level.Tap(spot);
		// RunUntil gives up at the frame given and returns false; Scene.Status() explains a
		// timeout.
		Assert.True(Scene.RunUntil(() => hero._state == Character.eSTATE.FISHING && hero._fishing == Hero.eFISHING.PLAY, Engine.frameCount + 1000), Scene.Status());
		Level.Tap(spot);
		Assert.Equal(Hero.eFISHING.FAILED, hero._fishing);
		Assert.True(Notice.IsShowing());
		// Lets the notice finish fading in, since a tap during the fade is taken without turning
		// the page.
		Scene.Run(Engine.frameCount + 40);
		Scene.TapUI(o.camera_ui.transform.Find("notice(Clone)/arrow_bg").gameObject);
		Assert.False(Notice.IsShowing());

		Assert.True(Scene.RunUntil(() => hero._fishing == Hero.eFISHING.HIT, Engine.frameCount + 1000), Scene.Status());
		Level.Tap(spot);
		Assert.Equal(Hero.eFISHING.SUCCESS, hero._fishing);
		TapThroughRegister();
		Assert.True(Scene.RunUntil(() => !o.events.IsOccuringEvent(), Engine.frameCount + 200));
		Assert.Equal(1, o.d.Item(Data.eITEM.FISH_FAT));
		Scene.OpenBox("item");
		// Box parts are numbered from 1: an item at index 0 of tBOX_ITEM_ORDER is parts_1.
		int part = System.Array.IndexOf(BoxManager.CategoryItem.tBOX_ITEM_ORDER, Data.eITEM.FISH_FAT) + 1;
		Assert.Equal("1", o.ui._box.transform.Find("category/item/parts_" + part).GetComponentInChildren<TextMesh>().text);
		Scene.CloseBox();

		// After the catch, the hero goes back to PLAY on the spot before the tap elsewhere.
		Assert.True(Scene.RunUntil(() => hero._fishing == Hero.eFISHING.PLAY, Engine.frameCount + 200), Scene.Status());
		// The road point 5 to the left of the spot goes from layer space to world space, then to
		// screen space.
		Scene.Tap(Camera.main.WorldToScreenPoint(o.layer[L].transform.TransformPoint(new Vector2(X - 5f, Scene.ROAD_Y[L]))));
		Assert.True(Scene.RunUntil(() => hero._state == Character.eSTATE.WALK, Engine.frameCount + 200), Scene.Status());
		Assert.True(Scene.RunUntil(() => hero._state == Character.eSTATE.STAY, Engine.frameCount + 1000), Scene.Status());
		Assert.Equal(X - 5f, hero.transform.localPosition.x, 1);
		Assert.Empty(Engine.exceptions);
	}
}
