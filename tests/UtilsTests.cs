// The rules that jobs rest on in Utils, through their callers: touch picking by layer mask (Manager; the UI
// side is the notice arrow in EventTests), event validity (an item's touch data and marker; a house's marker, which
// also follows its resident's sleep), the layer next to the hero's (the map).
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UtilsTests : GameTest
{
	const Data.eEVENT NEED = Data.eEVENT.TWO_MOTHER_STATUE;		// events whose queue only marks them happened
	const Data.eEVENT OCCUR = Data.eEVENT.PRAY_TO_MOTHER_STATUE;

	[Fact]
	public void TapReachesTheItemOnItsLayerAndTheRoadBehindItOnceItIsHidden()
	{
		BootToGame();
		Item item = AddItem(new Vector2(3f, 1f));
		item._data = new Item.SimpleData[] { Touch(null, OCCUR) };
		// One frame for the item's Start to run before any tap.
		Engine.Frame();
		float x = o.GetHero().transform.localPosition.x;

		Tap(item);
		Assert.Equal(1, o.d.Event(OCCUR));	// the item took the tap
		Scene.Run(Engine.frameCount + 200);
		// The road did not also take the tap, so the hero stayed.
		Assert.Equal(x, o.GetHero().transform.localPosition.x, 2);

		// The event is reset so the second tap shows whether the item still takes it.
		o.d.SetEvent(Data.OFF, OCCUR, false);
		o.layer[Scene.START_LAYER].Hide(item.gameObject);	// on the IGNORE layer, out of every touch mask
		Tap(item);
		Assert.Equal(0, o.d.Event(OCCUR));
		Scene.Run(Engine.frameCount + 200);
		Assert.True(o.GetHero().transform.localPosition.x > x + 1f, Scene.Status());	// the road took it
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void RoadListingAnItemAndASubItemShowsBothAndATapReachesTheItem()
	{
		BootToGame(() =>
		{
			// the level: the hero's road lists the stick and the goddess; the stick, beside it, occurs OCCUR
			Area road = Scene.manager.transform.Find("Layer_" + (Scene.START_LAYER + 1) + "/road").GetComponent<Area>();
			road._item.Add(Data.eITEM.STICK);
			road._item_sub.Add(Data.eITEM_SUB.GODDESS);
			GameObject stick = (GameObject)Resources.Load("prefabs/item_stick");
			// The loaded prefab itself is changed before boot, so the copy the road places carries
			// the position and touch data.
			stick.transform.localPosition = new Vector3(2f, 0f, 0f);
			stick.GetComponent<Item>()._data = new Item.SimpleData[] { Touch(null, OCCUR) };
		});
		Transform placed = o.a_road[Scene.START_LAYER].transform;
		Item item = placed.Find("item_stick(Clone)").GetComponent<Item>();
		// Both listed ones are placed under the road on the item layer, which the touch mask
		// reaches.
		Assert.Equal(UI.LAYER_ITEM, item.gameObject.layer);
		Assert.Equal(UI.LAYER_ITEM, placed.Find("item_goddess(Clone)").gameObject.layer);

		o.d.SetEvent(Data.ON, Data.eEVENT.GET_VASES, false);	// before it, only the vases take touches
		Engine.Frame();
		Tap(item);
		Assert.Equal(1, o.d.Event(OCCUR));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ItemTouchAndMarkerFollowWhichListedEventsHappened()
	{
		BootToGame();
		Item item = AddItem(new Vector2(3f, 1f));
		// the first entry whose needed events all happened is the one a touch plays
		item._data = new Item.SimpleData[] { Touch(new[] { NEED, OCCUR }, Data.eEVENT.INTO_LAKE), Touch(null, OCCUR) };
		item._marker = ((GameObject)Resources.Load("prefabs/marker")).GetComponent<Marker>();
		item._marker_event_list = new List<Data.eEVENT> { NEED };
		// Once any of these has happened the marker goes, even with NEED on.
		item._marker_no_need_event_list = new List<Data.eEVENT> { OCCUR, Data.eEVENT.INTO_LAKE };
		Engine.Frame();

		Assert.Null(item.GetComponentInChildren<Marker>());	// NEED not happened
		o.d.SetEvent(Data.ON, NEED, false);
		Engine.Frame();
		Assert.NotNull(item.GetComponentInChildren<Marker>());

		Tap(item);	// NEED alone: the first entry is not valid yet
		Assert.Equal(0, o.d.Event(Data.eEVENT.INTO_LAKE));
		Assert.Equal(1, o.d.Event(OCCUR));
		Engine.Frame();
		Assert.Null(item.GetComponentInChildren<Marker>());	// one of the no-need list happened

		// OCCUR has happened now, so the first entry is valid and wins over the second.
		Tap(item);
		Assert.Equal(1, o.d.Event(Data.eEVENT.INTO_LAKE));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void SceneItemStartedByItselfPlaysItsClipToItsEnd()
	{
		BootToGame();
		Item item = AddItem(new Vector2(3f, 1f));
		Animation anim = item.gameObject.AddComponent<Animation>();
		AnimationClip clip = new AnimationClip("open");
		anim.AddClip(clip, clip.name);
		item._animation_clip = new AnimationClip[] { clip };
		item._specific_prefab = new SpecificPrefab[1];
		Engine.Frame();							// Start -> Init

		item.PlayAnimation(null, -1, 0);		// as an event's ITEM_ANIMATION step
		Assert.True(anim.IsPlaying("open"));
		// Bounded at 500 frames: the clip must come to its end.
		Assert.True(Scene.RunUntil(() => !anim.isPlaying, Engine.frameCount + 500));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void HouseMarkerShowsZzzWhileItsResidentSleepsAndGoesWhenItWakes()
	{
		// the mother lives in the first house of the hero's layer: asleep at once, up after 40 s
		const Character.eTYPE MOB = Character.eTYPE.MATURE_MOTHER;
		Vector2 at = new Vector2(-4f, Scene.ROAD_Y[Scene.START_LAYER]);
		Area house = null;
		BootToGameWithMob(MOB, at, m =>
		{
			m._via = new Character.Via[] {
				Scene.Step(Character.Via.eTYPE.STOP, Character.Via.eACTION.SLEEPING, at, 0f),
				Scene.Step(Character.Via.eTYPE.STOP, Character.Via.eACTION.NONE, at, 60f),
				Scene.Step(Character.Via.eTYPE.STOP, Character.Via.eACTION.WALK_UP, at, 0f),
				Scene.Finish(at) };
			house = Scene.manager.transform.Find("Layer_" + (Scene.START_LAYER + 1) + "/house_" + (Scene.START_LAYER + 1) + "_1").GetComponent<Area>();
			house._category = Data.eAREA.ROAD | Data.eAREA.HOUSE;	// on the road: it takes taps from there
			house._area_marker = ((GameObject)Resources.Load("prefabs/marker")).GetComponent<Marker>();
			// An empty event list means the marker needs no event, so only the sleep decides it.
			house._area_marker_event_list = new List<Data.eEVENT>();
			house.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
		});
		// Asleep at boot, so the marker shows the zzz sprite.
		Assert.Equal("op_building_zzz", house.GetComponentInChildren<Marker>().GetComponent<SpriteRenderer>().sprite.name);
		// House index 0 is the one named "_1". Its sleeping count falls to 0 when the mother
		// wakes.
		Assert.True(Scene.RunUntil(() => o.d.AreaSleeping(Scene.START_LAYER, 0) == 0, Engine.frameCount + 3000));
		Engine.Frame();
		// One frame after waking, the marker is gone.
		Assert.Null(house.GetComponentInChildren<Marker>());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void MapFollowsAHeroResumedOnTheFrontLayer()
	{
		BootToGame();
		Engine.Quit();
		// Written after the quit so the next boot reads them. Save puts them in the file.
		int hero = (int)Character.eTYPE.HERO;	// saved on the front layer's road, in its lower half (no layer below)
		PlayerPrefs.SetInt(Data.eSAVE.FOCUS.ToString() + hero, 0);
		PlayerPrefs.SetFloat(Data.eSAVE.POS_Y.ToString() + hero, Scene.ROAD_Y[0]);
		PlayerPrefs.Save();

		Scene.Boot();
		Scene.Run(20);
		// Layer names count from 1, so Layer_1 is layer index 0, the front one.
		Assert.Equal("Layer_1", o.GetHero().transform.parent.name);
		Assert.Empty(Engine.exceptions);	// Map.MoveMap indexes the layer below (Utils.LowerLayer)
	}

	// A scene item on the hero's layer beside the hero, in front of the road (its collider as the inspector sets it).
	static Item AddItem(Vector2 offset)
	{
		o.d.SetEvent(Data.ON, Data.eEVENT.GET_VASES, false);	// before it, only the vases take touches
		GameObject go = new GameObject("test_item");
		// Local to the layer, so it moves with the map's layer shifts.
		go.transform.SetParent(o.layer[Scene.START_LAYER].transform, false);
		go.transform.localPosition = (Vector2)o.GetHero().transform.localPosition + offset;
		// The item layer puts it inside the touch mask.
		go.layer = UI.LAYER_ITEM;
		go.AddComponent<Origin>();
		go.AddComponent<SpriteRenderer>().sortingOrder = 10;
		go.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
		Item item = go.AddComponent<Item>();
		item._layer = Scene.START_LAYER;
		item._type = Data.eITEM.NONE;
		item._sub = Data.eITEM_SUB.NONE;
		item._marker_event_list = new List<Data.eEVENT>();
		item._marker_no_need_event_list = new List<Data.eEVENT>();
		return item;
	}

	// The map moves the layers under a fixed camera: where the item is on screen now.
	static void Tap(Item item)
	{
		Scene.Tap(Camera.main.WorldToScreenPoint(item.transform.position));
	}

	static Item.SimpleData Touch(Data.eEVENT[] need, Data.eEVENT occur)
	{
		Item.SimpleData data = new Item.SimpleData();
		// With no needs given the list is empty, so the entry is valid from the start.
		data.need_event = new List<Data.eEVENT>(need ?? new Data.eEVENT[0]);
		data.occur_event = new List<Data.eEVENT> { occur };
		return data;
	}
}
