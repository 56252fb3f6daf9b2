// Registering a character and an item in the box: the event queue's CHARACTER / ITEM step shows the register effect
// (prefabs/box_register, BoxRegister), waits there until the tap on its arrow, then goes on; the box shows what got
// registered.
using UnityEngine;
using Xunit;

public class RegisterTests : GameTest
{
	const Character.eTYPE MOB = Character.eTYPE.MATURE_MOTHER;
	// Beside the place where the hero's opening walk ends (the mob's collider is on within 6 of the hero).
	static readonly Vector2 AT = new Vector2(Scene.HERO_WALK + 2f, Scene.ROAD_Y[Scene.START_LAYER]);

	Mob mob;

	/// <summary>Boots with the mob beside the hero and no talk lines (as the inspector holds it), into GAME.</summary>
	void BootToGameWithMob()
	{
		// A single route point at AT, so the mob stays where it is put.
		mob = BootToGameWithMob(MOB, AT, m => m._via = new Character.Via[] { Scene.Finish(AT) });
	}

	void TapMob()
	{
		// Aims 1 above the mob's origin.
		Scene.Tap(Camera.main.WorldToScreenPoint(mob.transform.position + new Vector3(0f, 1f, 0f)));
	}

	[Fact]
	public void TappedLastMobIsRegisteredThroughTheRegisterEffectCompletesTheRegisterAndShowsInTheBox()
	{
		// every other character registered before: the mob is the last, which completes the register
		for (Character.eTYPE type = Character.eTYPE.HERO; type < Character.eTYPE.MAX; type++)
			if (type != MOB) PlayerPrefs.SetInt(Data.eSAVE.CHARACTER_REG.ToString() + (int)type, Data.ON);
		BootToGameWithMob();
		// The mob starts out unregistered, so the tap is what registers it.
		Assert.Equal(0, o.d.CharacterReg(MOB));
		TextSet.InfoData info = o.ts.info[(int)Info.eINFO.ACHIEVEMENT];
		// Both str and str_en, so the info matches whichever the game reads.
		info.str = info.str_en = "achievement";

		TapMob();
		TapThroughRegister();
		Assert.True(Scene.RunUntil(() => !o.events.IsOccuringEvent(), Engine.frameCount + 50));
		Assert.Equal(1, o.d.CharacterReg(MOB));
		Assert.Equal(0, o.d.pause);
		// Registering the last character sets the completion achievement.
		Assert.Equal(Data.ON, o.d.Achievement(Data.eACHIEVEMENT.CHARACTER_COMPLETE));
		TextMesh shown_info = o.camera_ui.transform.Find("ui_info/info/text").GetComponent<TextMesh>();
		Assert.True(Scene.RunUntil(() => shown_info.text == "achievement", Engine.frameCount + 300));

		// registered: the next tap introduces it by name instead
		Scene.Run(Engine.frameCount + 200);
		// Nothing is shown before the second tap, so what is found after it comes from that tap.
		Assert.Null(o.camera_ui.transform.Find("introduct_character(Clone)"));
		TapMob();
		Scene.Run(Engine.frameCount + 10);
		// A registered mob brings no register effect and no event.
		Assert.Null(BoxRegister.box_register);
		Assert.False(o.events.IsOccuringEvent());
		Assert.NotNull(o.camera_ui.transform.Find("introduct_character(Clone)"));

		// the box shows it in full colour (an unregistered one is black)
		Scene.OpenBox("character");
		Transform shown = null;
		// The part is found by its animator controller matching the mob's entry in animation_list.
		foreach (Transform part in o.ui._box.transform.Find("category/character/container"))
		{
			// Parts without a "contents" child are passed over.
			Animator a = part.Find("contents")?.GetComponent<Animator>();
			if (a != null && a.runtimeAnimatorController == o.ui._box.animation_list[(int)MOB].controller) shown = part;
		}
		Assert.Equal(Color.white, shown.Find("contents/sprite").GetComponent<SpriteRenderer>().color);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void NewItemAndEveryRopePieceAreRegisteredThroughTheRegisterEffectAHeldItemIsNot()
	{
		BootToGame();
		o.events.OccurEvent(Data.eEVENT.GET_STICK);
		TapThroughRegister();
		Assert.False(o.events.IsOccuringEvent());
		Assert.Equal(1, o.d.Item(Data.eITEM.STICK));
		Assert.Equal(1, o.d.Event(Data.eEVENT.GET_STICK));

		o.events.OccurEvent(Data.eEVENT.GET_STICK);		// held: the queue goes straight on
		Assert.Null(BoxRegister.box_register);
		Assert.False(o.events.IsOccuringEvent());
		Assert.Equal(1, o.d.Item(Data.eITEM.STICK));

		foreach (Data.eEVENT rope in new Data.eEVENT[] { Data.eEVENT.ROPE_IS_HOUSE_1, Data.eEVENT.ROPE_IS_HOUSE_2 })
		{
			o.events.OccurEvent(rope);
			TapThroughRegister();
			Assert.False(o.events.IsOccuringEvent());
		}
		// Each rope piece adds one, registered through its own effect: two pieces give 2.
		Assert.Equal(2, o.d.Item(Data.eITEM.ROPE));

		// the box shows the stick in full colour (one not held is black) and the rope's count
		Scene.OpenBox("item");
		Assert.Equal(Color.white, Part(Data.eITEM.STICK).Find("contents").GetComponent<SpriteRenderer>().color);
		Assert.Equal(Color.black, Part(Data.eITEM.VASES).Find("contents").GetComponent<SpriteRenderer>().color);
		// The rope's part shows the count held, here "2/5".
		Assert.Equal("2/5", Part(Data.eITEM.ROPE).GetComponentInChildren<TextMesh>().text);
		Assert.Empty(Engine.exceptions);
	}

	static Transform Part(Data.eITEM item)
	{
		// Part numbers are the item's index in tBOX_ITEM_ORDER plus 1.
		return o.ui._box.transform.Find("category/item/parts_" + (System.Array.IndexOf(BoxManager.CategoryItem.tBOX_ITEM_ORDER, item) + 1));
	}
}
