using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void BootsToTitleThenPlaysIntoGameAndResumesThereAfterQuit()
	{
		Scene.Boot();
		Scene.Run(100);
		Assert.Equal(Data.eMODE.TITLE, o.d.mode);

		Assert.True(Scene.PlayToGame(3000), Scene.Status());
		Assert.Equal(Character.eTYPE.HERO, o.d.target);
		float x = o.GetHero().transform.localPosition.x;
		int minutes = o.d.time.hour * 60 + o.d.time.minute;
		Scene.TapRoad(200f);
		Scene.Run(Engine.frameCount + 3000);
		Assert.True(o.GetHero().transform.localPosition.x > x + 1f, Scene.Status());
		Assert.True(o.d.time.hour * 60 + o.d.time.minute > minutes, Scene.Status());
		x = o.GetHero().transform.localPosition.x;
		Assert.Empty(Engine.exceptions);
		Engine.Quit();

		Scene.Boot();
		Scene.Run(10);
		Assert.Equal(Data.eMODE.GAME, o.d.mode);
		Assert.Equal(x, o.GetHero().transform.localPosition.x, 2);
	}
}
