// Using and reading items from the box: the item's "use" on the road shows its failure words in the box; the diary
// (DIARY, used: zoomed in) reads page by page by next and prev, and the tap after its last page closes the box and
// fires READ_DIARY. An item the road lists is placed playing its first clip, the default.
using System;
using UnityEngine;
using Xunit;

public class ItemTests : GameTest
{
	/// <summary>Boots with what the inspector holds for the box's words: the failure words and a three-page diary, into GAME.</summary>
	void BootToGameWithWords()
	{
		BootToGame(() =>
		{
			TextSet ts = Scene.manager.GetComponent<TextSet>();
			TextSet.FailedItem here = ts.failed_item[(int)Item.eUSE_ITEM_RESULT.FAILED_HERE];
			// Both str and str_en, so the words match whichever the game reads.
			here.str = here.str_en = "not here";
			ts.diary = ts.diary_en = Array.ConvertAll(new string[] { "page 1", "page 2", "page 3" },
				s => new TextSet.Diary { text = s, size = new float[] { 1f, 1f } });
		});
	}

	static string Word()
	{
		return o.ui._box.transform.Find("category/item/word/prompt/desc").GetComponent<TextMesh>().text;
	}

	static void Tap(string path)
	{
		Scene.TapUI("category/item/" + path);
		// Each tap is followed by 60 frames, so the next one finds the box settled.
		Scene.Run(Engine.frameCount + 60);
	}

	[Fact]
	public void ItemUsedOnTheRoadShowsItsFailureWordsTheDiaryReadToItsEndFiresReadDiary()
	{
		BootToGameWithWords();
		foreach (Data.eEVENT get in new Data.eEVENT[] { Data.eEVENT.GET_STICK, Data.eEVENT.GET_DIARY })
		{
			o.events.OccurEvent(get);
			TapThroughRegister();
			// The queue must empty before the next item is got, or the next register effect would
			// wait behind it.
			Assert.True(Scene.RunUntil(() => !o.events.IsOccuringEvent(), Engine.frameCount + 200));
		}

		Scene.OpenBox("item");
		// Part numbers follow tBOX_ITEM_ORDER, counted from 1.
		Tap("parts_15");	// the stick
		Tap("desc/use");
		Assert.Equal("not here", Word());
		Assert.Equal(BoxManager.eSTATE.RUN, o.ui._box.state);
		Tap("word/b_back");

		Tap("parts_6");		// the diary
		Tap("desc/use");
		Tap("desc/zoom");
		Assert.Equal("page 1", Word());
		Tap("word/b_next");
		Assert.Equal("page 2", Word());
		Tap("word/b_prev");
		Assert.Equal("page 1", Word());
		Tap("word/b_next");
		Tap("word/b_next");
		Assert.Equal("page 3", Word());
		// On the last page the box is still open; only the next tap closes it.
		Assert.NotNull(o.ui._box);

		Scene.TapUI("category/item/word/b_back");	// any tap on the box
		Assert.True(Scene.RunUntil(() => o.ui._box == null, Engine.frameCount + 100));
		// READ_DIARY is in the queue; this does not check that it has run.
		Assert.Contains(o.events.queue_set, q => q.events == Data.eEVENT.READ_DIARY);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ItemListedOnTheRoadPlaysItsFirstClipWhenPlaced()
	{
		// Boot alone, not played to GAME: the item is placed when the level loads.
		Scene.Boot(() => Scene.manager.transform.Find("Layer_" + (Scene.START_LAYER + 1) + "/road").GetComponent<Area>()._item.Add(Data.eITEM.STICK));
		Animation stick = o.a_road[Scene.START_LAYER].transform.Find("item_stick(Clone)").GetComponent<Animation>();
		// The first clip carries the item's bare name; later ones add a suffix.
		Assert.True(stick.IsPlaying("item_stick"));
		Assert.False(stick.IsPlaying("item_stick_1"));
		Assert.Empty(Engine.exceptions);
	}
}
