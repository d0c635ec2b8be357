using System.Diagnostics;
using System.IO;
using GlobalInfo;
using UnityEngine;
using Xunit;

public class MenuTests : HostTest
{
	[Fact]
	public void LaunchReachesTheMainMenuWithSoundAndMusicOn ()
	{
		// The flags are cleared first so the test shows that the launch turns them back on.
		MainGameInfo.soundFlag = MainGameInfo.musicFlag = false;
		Engine.Load (0);
		var shown = Run ("wait 0.1");
		Assert.Contains ("scene 1 (main menu) loaded", shown);
		Assert.True (MainGameInfo.soundFlag && MainGameInfo.musicFlag);
		Assert.Contains ("soundButton sprite: sound_On", shown);
	}

	[Fact]
	public void PlayShowsLoadingAndOpensLevelSelectThreeSecondsLater ()
	{
		Engine.Load (1);
		var menu = Find<MainMenuBehaviour> ();
		// The coroutine starts before the send command's frame, and that frame plus 145 more reach
		// 2.92 s; the next five frames pass 3 s, and the load happens at the end of that frame.
		Assert.DoesNotContain ("scene", Run ("send MainMenuBehaviour OnPlayButtonPressed", "wait 2.9"));
		Assert.False (menu.featurePanel.activeSelf);
		Assert.True (menu.loadingPanel.activeSelf);
		Assert.Contains ("scene 2 (level select) loaded", Run ("wait 0.1"));
	}

	[Fact]
	public void OpeningBriefEndsAndSkipOpensLevelSelectThreeSecondsLater ()
	{
		Engine.Load (1);
		var menu = Find<MainMenuBehaviour> ();
		Assert.Contains ("briefSound hidden", Run ("send MainMenuBehaviour OnBriefFinished"));
		Assert.DoesNotContain ("scene", Run ("send MainMenuBehaviour OnSkip", "wait 2.9"));
		Assert.False (menu.openingPanel.activeSelf);
		Assert.True (menu.mainCanvas.activeSelf && menu.loadingPanel.activeSelf);
		Assert.Contains ("scene 2 (level select) loaded", Run ("wait 0.1"));
	}

	[Fact]
	public void SoundButtonFlipsSpriteAndVolume ()
	{
		MainGameInfo.soundFlag = true;
		Engine.Load (1);
		var off = Run ("send MainMenuBehaviour OnSoundButtonPressed");
		Assert.Contains ("soundButton sprite: sound_Off", off);
		Assert.Contains ("volume 0", off);
		var on = Run ("send MainMenuBehaviour OnSoundButtonPressed");
		Assert.Contains ("soundButton sprite: sound_On", on);
		Assert.Contains ("volume 1", on);
	}

	[Fact]
	public void ExitDialogOpensAndClosesByButtonOrEscapeAndYesQuits ()
	{
		Engine.Load (1);
		var menu = Find<MainMenuBehaviour> ();
		// The pairs give each action and whether the exit panel should then be open; the feature
		// panel must always show the opposite.
		foreach (var (command, open) in new [] { ("send MainMenuBehaviour OnExitButtonPressed", true), ("key Escape", false),
			("key Escape", true), ("send MainMenuBehaviour OnNoExitPressed", false) }) {
			Run (command);
			Assert.Equal (open, menu.exitPanel.activeSelf);
			Assert.Equal (!open, menu.featurePanel.activeSelf);
		}
		Assert.Contains ("quit", Run ("send MainMenuBehaviour OnYesExitPressed"));
		Assert.True (Engine.QuitRequested);
	}

	[Fact]
	public void StoreLinksOpenAfterTheClickAndPrivacyAtOnce ()
	{
		Engine.Load (1);
		// Both store links are expected to open only after some frames, and the privacy link in
		// its own command.
		Assert.DoesNotContain ("open", Run ("send MainMenuBehaviour OnMoreButtonPressed", "send MainMenuBehaviour OnRateButtonPressed"));
		var opened = Run ("wait 0.2");
		Assert.Contains ("open https://play.google.com/store/apps/dev?id=", opened);
		Assert.Contains ("open market://details?id=", opened);
		Assert.Contains ("privacy-policy", Run ("send MainMenuBehaviour PrivacyPolicy"));
	}

	[Theory]
	[InlineData (3, 3)]
	[InlineData (12, 9)]
	public void LevelSelectUnlocksMissionsUpToTheSavedIndex (int saved, int unlocked)
	{
		PlayerPrefs.SetInt ("MaxLevels", saved);
		Engine.Load (2);
		// A shown unlock image marks a locked mission. A save of 3 hides images 0 to 3; a save of
		// 12 is expected to unlock only up to index 9, the last of the ten images.
		var images = Find<LevelSelectController> ().unlock_Images;
		for (int i = 0; i < 10; i++)
			Assert.Equal (i > unlocked, images [i].activeSelf);
	}

	[Fact]
	public void MissionButtonsOpenOnlyUnlockedMissionsAndBackReturnsToTheMenu ()
	{
		PlayerPrefs.SetInt ("MaxLevels", 3);
		Engine.Load (2);
		// Mission 5 is locked with a save of 3, so only the click sound plays; mission 4 sets the
		// index to 3.
		var locked = Run ("send LevelSelectController OnMission_5", "wait 1");
		Assert.Contains ("buttonAudioSource plays buttonClip", locked);
		Assert.DoesNotContain ("scene", locked);
		Assert.DoesNotContain ("scene", Run ("send LevelSelectController OnMission_4", "wait 0.4"));
		Assert.Equal (3, MainGameInfo.currentMission);
		Assert.Contains ("scene 3 (loading) loaded", Run ("wait 0.1"));

		Engine.Load (2);
		Assert.DoesNotContain ("scene", Run ("key Escape", "wait 0.4"));
		Assert.Contains ("scene 1 (main menu) loaded", Run ("wait 0.1"));
	}

	[Fact]
	public void LoadingClearsTheRoundClampsTheMissionAndOpensGameplay ()
	{
		MainGameInfo.enemyReachedTarget = MainGameInfo.levelCompleteFlag = MainGameInfo.levelFailFlag = true;
		MainGameInfo.isFired = MainGameInfo.missedObjective = MainGameInfo.hitRockFlag = true;
		// Index 14 is expected to be clamped to 10, the last of the eleven missions, and the time
		// scale to be reset to 1.
		MainGameInfo.currentMission = 14;
		Time.timeScale = 0.5f;
		Engine.Load (3);
		Assert.Contains ("scene 4 (gameplay) loaded", Run ("wait 0.02"));
		Assert.False (MainGameInfo.enemyReachedTarget || MainGameInfo.levelCompleteFlag || MainGameInfo.levelFailFlag);
		Assert.False (MainGameInfo.isFired || MainGameInfo.missedObjective || MainGameInfo.hitRockFlag);
		Assert.Equal (10, MainGameInfo.currentMission);
		Assert.Equal (1f, Time.timeScale);
	}

	/// <summary>Two runs of the start command: a mission won and left through the main menu button in
	/// the first opens the next mission in the second.</summary>
	[Fact]
	public void ProgressSavedInOneRunUnlocksTheNextMissionInTheNext ()
	{
		// OnMission_1 opens mission index 0, and winning it saves MaxLevels as 1; the second run
		// is then expected to unlock image 1 and to open mission index 1.
		var won = Start ("wait 1", "send MainMenuBehaviour OnPlayButtonPressed", "wait 3", "send LevelSelectController OnMission_1",
			"wait 0.6", "send GameManager OnSkip", "wait 1", "send melon ApplyDamage 100", "send melon ApplyDamage 100",
			"send melon ApplyDamage 100", "wait 2", "send GameManager OnMainMenuButtonPressed", "wait 1");
		Assert.Contains ("saved MaxLevels = 1", won);
		var next = Start ("wait 1", "send MainMenuBehaviour OnPlayButtonPressed", "wait 3", "send LevelSelectController OnMission_2", "wait 0.6");
		Assert.Contains ("unlock_Images[1] hidden", next);
		Assert.Contains ("levelMemebers[1] shown", next);
	}

	static string Start (params string[] commands)
	{
		// The child process gets the test process's environment, including the SNIPER_PREFS set by
		// HostTest, so both runs read and write the same settings file.
		var start = new ProcessStartInfo ("dotnet", Path.Combine (System.AppContext.BaseDirectory, "Host.dll")) {
			RedirectStandardInput = true, RedirectStandardOutput = true
		};
		using var host = Process.Start (start);
		host.StandardInput.Write (string.Join ("\n", commands) + "\n");
		// Closing standard input makes the host's ReadLine return null, which ends its loop.
		host.StandardInput.Close ();
		// The output is read to the end before waiting, so a full output pipe cannot leave the
		// host blocked while the test waits for it to exit.
		var output = host.StandardOutput.ReadToEnd ();
		host.WaitForExit ();
		return output;
	}
}
