// The info in the bottom left corner: what the game raises (an item got, a key's rise...) waits in its queue and shows
// one at a time, each for its clip, in the order raised.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class InfoTests : GameTest
{
	[Fact]
	public void InfosRaisedWithinAFewFramesShowOneAtATimeInOrder()
	{
		BootToGame(() =>
		{
			TextSet ts = Scene.manager.GetComponent<TextSet>();
			ts.info[(int)Info.eINFO.ITEM].str_en = "New item";
			ts.info[(int)Info.eINFO.KEY].str_en = "Key up";
			ts.key[(int)Data.eKEY.RING].str_en = "Ring";
			ts.key[(int)Data.eKEY.DIARY].str_en = "Diary";
		});
		Animation info = o.camera_ui.transform.Find("ui_info/info").GetComponent<Animation>();
		TextMesh text = info.transform.Find("text").GetComponent<TextMesh>();

		o.d.SetItem(1, Data.eITEM.RING);	// the ring held (the goldsmith hands it back polished: GET_RING)
		List<string> shown = new List<string>();
		List<int> frames = new List<int>();
		o.events.OccurEvent(Data.eEVENT.GET_RING);								// the ring's info, then its key's
		for (int i = 0; i < 200; i++)
		{
			// Raised one frame after GET_RING, while its infos still wait in the queue.
			if (i == 1) o.events.OccurEvent(Data.eEVENT.GET_AX_FROM_WOODCUTTER);	// the diary key's
			Engine.Frame();
			// Records a text only when it changes during playback, so each info counts once.
			if (info.isPlaying && (shown.Count == 0 || shown[shown.Count - 1] != text.text))
			{
				shown.Add(text.text);
				frames.Add(Engine.frameCount);
			}
		}
		Assert.Equal(new string[] { "New item", "[Ring] Key up", "[Diary] Key up" }, shown);
		// The clip's length in frames, truncated: a 1 s clip at a deltaTime of 1/60 s gives 60.
		int clip = (int)(info["info"].length / Time.deltaTime);
		// Consecutive infos start at least a whole clip apart, so none cuts another short.
		for (int i = 1; i < frames.Count; i++) Assert.True(frames[i] - frames[i - 1] >= clip, "each shows for its whole clip");
		Assert.False(info.isPlaying);
		Assert.Empty(Engine.exceptions);
	}
}
