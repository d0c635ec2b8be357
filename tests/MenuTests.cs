using GlobalInfo;
using UnityEngine;
using Xunit;

public class MenuTests : HostTest
{
	[Fact]
	public void LaunchReachesTheMainMenuWithSoundAndMusicOn ()
	{
		MainGameInfo.soundFlag = MainGameInfo.musicFlag = false;
		Engine.Load (0);
		var shown = Run ("wait 0.1");
		Assert.Contains ("scene 1 (main menu) loaded", shown);
		Assert.True (MainGameInfo.soundFlag && MainGameInfo.musicFlag);
		Assert.Contains ("soundButton sprite: sound_On", shown);
	}
}
