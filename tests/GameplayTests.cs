/*
 * These gameplay tests enter a mission the way the game does: they set the mission index, load the
 * loading scene, let one frame pass so that it opens the gameplay scene, and then drive that
 * GameManager with typed commands and direct calls. They check the printed changes, the shown and
 * hidden objects and the shared MainGameInfo values. Times are counted in 0.02 s frames, and every
 * command except wait also runs a frame. Recorder behaviours added to the weapon and the player
 * record which messages GameManager sends them.
 */
using System.Collections.Generic;
using GlobalInfo;
using UnityEngine;
using Xunit;

/// <summary>
/// The shared statics are reset only in part by HostTest, so each test first sets the values that
/// it reads.
/// </summary>
public class GameplayTests : HostTest
{
	/// <summary>Stands where the parts of the game that receive GameManager's messages would.</summary>
	class Recorder : MonoBehaviour
	{
		public readonly List<string> got = new List<string> ();
		void ShotDown () => got.Add ("ShotDown");
		void ShotUp () => got.Add ("ShotUp");
		void AimDown () => got.Add ("AimDown");
		void OnZoom () => got.Add ("OnZoom");
	}

	/// <summary>
	/// Mission sets this after each load, because every scene load builds a new GameManager.
	/// </summary>
	GameManager game;

	/// <summary>Opens the mission through the loading scene, as level select does.</summary>
	string Mission (int mission, bool skip = true)
	{
		MainGameInfo.currentMission = mission;
		Engine.Load (3);
		// 0.02 s is one frame, and in that frame the loading scene asks for scene 4, which loads
		// at the frame's end, so GameManager is ready to be found afterwards.
		var shown = Run ("wait 0.02");
		game = Find<GameManager> ();
		return skip ? shown + Run ("send GameManager OnSkip") : shown;
	}

	/// <summary>
	/// The columns are the mission, the White_Eage count label, the second weapon's count label,
	/// whether the action camera shows, the mission time and the enemy label after the briefing;
	/// mission 6 is the one with a 240 s limit and 40 enemies.
	/// </summary>
	[Theory]
	[InlineData (0, "30", "30", false, 999, "0")]
	[InlineData (4, "100", "2", false, 999, "0")]
	[InlineData (5, "32", "12", false, 999, "0")]
	[InlineData (6, "30", "20", true, 240, "40")]
	public void MissionSetupPlacesThePlayerAndLoadsTheMissionsCounts (int mission, string white, string second, bool action, float time, string enemies)
	{
		Mission (mission, skip: false);
		// The host puts initPos[m] at x = m, so an x equal to the mission shows which spawn point
		// was used.
		Assert.Equal (mission, game.mainPlayer.position.x);
		Assert.False (game.mainPlayer.gameObject.activeSelf);
		for (int i = 0; i < 11; i++)
			Assert.Equal (i == mission, game.levelMemebers [i].activeSelf);
		Assert.Equal (white, game.white_Eagle_BulletCountLabel.text);
		Assert.Equal (second, game.sniper_BulletCountLabel.text);
		Assert.Equal (action, game.actionCamera.activeSelf);
		Assert.Equal (time, MainGameInfo.gameTime);
		Assert.True (MainGameInfo.pauseFlag);
		Run ("send GameManager OnSkip");
		// The enemy label is only expected after OnSkip ends the briefing.
		Assert.Equal (enemies, game.enemyNumber.text);
	}

	[Fact]
	public void BriefingEndsAfterTenSecondsOrAtOnceOnSkip ()
	{
		Mission (2, skip: false);
		Assert.True (game.cameraBezier [2].activeSelf && game.missionBriefingPanels [2].activeSelf);
		Assert.False (game.myTouchController.gameObject.activeSelf);
		// OnBriefMessageFinished takes one frame and wait 9.8 takes 490 more, so 9.82 s have
		// passed and the briefing is still on; the next 10 frames reach the ten seconds.
		Assert.Contains ("briefSounds[2] hidden", Run ("send GameManager OnBriefMessageFinished", "wait 9.8"));
		Assert.True (MainGameInfo.pauseFlag);
		Run ("wait 0.2");
		AssertPlaying ();
		Mission (2);
		AssertPlaying ();
	}

	void AssertPlaying ()
	{
		Assert.False (game.cameraBezier [2].activeSelf || game.missionBriefingPanels [2].activeSelf || game.briefingCam.activeSelf);
		Assert.True (game.mainCanvas.activeSelf && game.miniMap.activeSelf && game.mainPlayer.gameObject.activeSelf);
		Assert.True (game.myTouchController.gameObject.activeSelf);
		Assert.False (MainGameInfo.pauseFlag);
	}

	[Fact]
	public void ControlsAndHudFollowTheState ()
	{
		Mission (6);
		MainGameInfo.health = 75;
		float time = MainGameInfo.gameTime;
		// Five commands make five frames, so the timer should drop by 5 × 0.02 = 0.1 s. The melon
		// that Find returns belongs to mission 6, because the other groups are hidden, and its
		// death takes the enemy label from 40 to 39.
		Run ("axis Mouse X 5", "axis Mouse Y -0.5", "axis Horizontal 0.3", "axis Vertical -1", "send melon ApplyDamage 1");
		Assert.Equal (1f, MainGameInfo.scr_horSpeed);
		Assert.Equal (-0.2f, MainGameInfo.scr_verSpeed, 4);
		Assert.Equal (0.3f, MainGameInfo.ch_HorSpeed);
		Assert.Equal (-1f, MainGameInfo.ch_VerSpeed);
		// A health of 75 is expected to show as 0.75 on the slider.
		Assert.Equal (0.75f, game.healthSlider.value);
		Assert.Equal (MainGameInfo.gameScore.ToString (), game.gameScore.text);
		Assert.Equal ("39", game.enemyNumber.text);
		Assert.Equal (time - 5 * Engine.FrameTime, MainGameInfo.gameTime, 3);
	}

	[Fact]
	public void WeaponsSwitchFireAndSpendRoundsOnlyWhileTheyLast ()
	{
		Mission (4);
		var weapon = game.sniper_Rifle.AddComponent<Recorder> ();
		var player = game.mainPlayer.gameObject.AddComponent<Recorder> ();
		// Right after the briefing the switch is expected to keep the White_Eage; after half a
		// second, two switches are expected to end on Aoc.
		game.SwitchWeapon ();
		Assert.Equal (WeaponType.White_Eage, MainGameInfo.currentWeaponType);
		Run ("wait 0.5");
		game.SwitchWeapon ();
		game.SwitchWeapon ();
		Assert.Equal (WeaponType.Aoc, MainGameInfo.currentWeaponType);

		game.FireReleased ();
		// A press straight after a release is expected to send nothing; after one frame, the next
		// press sends ShotDown.
		game.FirePressed ();
		Assert.Equal (new [] { "ShotUp" }, weapon.got);
		Run ("wait 0.02");
		game.FirePressed ();
		Assert.Equal (new [] { "ShotUp", "ShotDown" }, weapon.got);

		// Mission 4 gives the second weapon 2 rounds, so three perfect shots leave 0 while the
		// White_Eage keeps its 100.
		for (int i = 0; i < 3; i++)
			game.OnPerfectShot ();
		Run ("wait 0.02");
		Assert.Equal ("0", game.sniper_BulletCountLabel.text);
		Assert.Equal ("100", game.white_Eagle_BulletCountLabel.text);
		weapon.got.Clear ();
		// With no rounds left, presses and releases send nothing and only the zoom reaches the
		// weapon, as AimDown.
		game.FirePressed ();
		game.FireReleased ();
		game.Zoom ();
		Assert.Equal (new [] { "AimDown" }, weapon.got);

		// A zoom while paused should send nothing to the player; after resume it should send
		// OnZoom.
		Run ("send GameManager OnPauseButtonPressed", "send GameManager OnZoomButtonPressed");
		Assert.Empty (player.got);
		Run ("send GameManager OnResumeButtonPressed", "send GameManager OnZoomButtonPressed");
		Assert.Equal (new [] { "OnZoom" }, player.got);
	}

	[Fact]
	public void MelonsDriftWhilePlayingAndLeaveWhenHitOrGrounded ()
	{
		Mission (1, skip: false);
		var group = game.levelMemebers [1].transform;
		var melon = GameObject.Find ("melon");
		Run ("wait 0.1");
		// Melons start at z = 0 and are expected to stay there during the briefing and to drift to
		// negative z once play starts.
		Assert.Equal (0f, melon.transform.position.z);
		Run ("send GameManager OnSkip", "wait 0.1");
		Assert.True (melon.transform.position.z < 0);

		int score = MainGameInfo.gameScore, missed = MainGameInfo.missedMelon;
		Run ("collide melon handler");
		Assert.Equal (3, group.childCount);
		// Destroy takes effect at the end of the command's frame, so childCount already drops from
		// 3 to 2 here.
		Run ("send melon ApplyDamage 1");
		Assert.Equal (2, group.childCount);
		Assert.Equal (score + 100, MainGameInfo.gameScore);
		Assert.Equal (1, MainGameInfo.killedNumber);
		// The host tags the object named Terrain, and a melon that hits it is expected to count as
		// missed, not killed.
		Run ("collide melon Terrain");
		Assert.Equal (1, group.childCount);
		Assert.Equal (missed + 1, MainGameInfo.missedMelon);
	}

	[Theory]
	[InlineData (0, "clearPanel", 1)]
	[InlineData (6, "comingSoonPanel", 6)]
	public void ClearingTheGroupWinsAndShowsTheNextStep (int mission, string panel, int next)
	{
		Mission (mission);
		// Three hits destroy the three melons the host puts in every group, so this clears the
		// mission; within 0.6 s the clear label should show but not the panel.
		var cleared = Run ("send melon ApplyDamage 1", "send melon ApplyDamage 1", "send melon ApplyDamage 1", "wait 0.6");
		foreach (var change in new [] { "levelClearLabel shown", "mainUIPanel hidden", "mainPlayer hidden", "myTouchController hidden" })
			Assert.Contains (change, cleared);
		Assert.DoesNotContain (panel, cleared);
		Assert.Equal (mission + 1, MainGameInfo.currentMission);
		// By about 1.8 s the panel shows; after mission 6 the index is expected back at 6 with the
		// coming-soon panel, and time stays frozen so Escape opens no pause.
		Assert.Contains ($"{panel} shown", Run ("wait 1.2"));
		Assert.Equal (next, MainGameInfo.currentMission);
		Assert.Equal (0f, Time.timeScale);
		Run ("key Escape");
		Assert.False (game.pausePanel.activeSelf);
	}

	[Theory]
	[InlineData ("time", "TimeUpLabel")]
	[InlineData ("health", "levelFailLabel")]
	[InlineData ("enemy", "levelFailLabel")]
	[InlineData ("objective", "missedObjectgive")]
	[InlineData ("rounds", "missedObjectgive")]
	public void EachLossShowsItsFirstCauseThenTheFailPanel (string cause, string label)
	{
		Mission (6);
		switch (cause) {
		case "time":
			Run ("wait 240.5");
			break;
		case "health":
			MainGameInfo.health = 0;
			// Setting both causes expects the health label to win over the missed objective.
			MainGameInfo.missedObjective = true;
			break;
		case "enemy":
			MainGameInfo.enemyReachedTarget = true;
			break;
		case "objective":
			MainGameInfo.missedObjective = true;
			break;
		case "rounds":
			// Thirty shots go to each weapon, more than the 30 and 20 rounds mission 6 gives; the
			// first batch runs a frame per shot, the second none.
			Run ("wait 0.5", "send GameManager SwitchWeapon");
			for (int i = 0; i < 30; i++)
				Run ("send GameManager OnPerfectShot");
			Run ("wait 0.5", "send GameManager SwitchWeapon");
			for (int i = 0; i < 30; i++)
				game.OnPerfectShot ();
			break;
		}
		Run ("wait 1");
		foreach (var shown in new [] { game.TimeUpLabel, game.levelFailLabel, game.missedObjectgive })
			Assert.Equal (shown.name == label, shown.activeSelf);
		Assert.True (game.mainPlayer.gameObject.activeSelf);
		Run ("wait 2");
		Assert.False (game.mainPlayer.gameObject.activeSelf);
		Assert.False (game.failPanel.activeSelf);
		Run ("wait 4", "key Escape");
		Assert.True (game.failPanel.activeSelf);
		Assert.False (game.pausePanel.activeSelf);
		Assert.Equal (0f, Time.timeScale);
	}

	[Theory]
	[InlineData (0, false)]
	[InlineData (7, true)]
	public void PauseHidesPlayAndFreezesTimeAndResumeBringsItBack (int mission, bool hud)
	{
		Mission (mission, skip: false);
		Run ("key Escape");
		Assert.False (game.pausePanel.activeSelf);
		// A pause during the briefing is expected to do nothing. After play starts, the pause
		// hides the HUD at once, but time is expected to stop only after about half a second.
		Run ("send GameManager OnSkip", "key Escape", "wait 0.4");
		Assert.True (game.pausePanel.activeSelf);
		Assert.False (game.mainUIPanel.activeSelf || game.miniMap.activeSelf || game.mainPlayer.gameObject.activeSelf);
		Assert.False (game.myTouchController.gameObject.activeSelf);
		Assert.Equal (1f, Time.timeScale);
		Run ("wait 0.1");
		Assert.Equal (0f, Time.timeScale);
		// The mainUIPanel is expected back only in mission 7.
		Run ("key Escape", "wait 0.02");
		Assert.False (game.pausePanel.activeSelf);
		Assert.Equal (hud, game.mainUIPanel.activeSelf);
		Assert.True (game.miniMap.activeSelf && game.mainPlayer.gameObject.activeSelf && game.myTouchController.gameObject.activeSelf);
		Assert.False (MainGameInfo.pauseFlag);
		Assert.Equal (1f, Time.timeScale);
		// A pause that is resumed within 0.2 s should not freeze time later.
		Run ("key Escape", "wait 0.2", "key Escape", "wait 0.5");
		Assert.Equal (1f, Time.timeScale);
	}

	[Theory]
	[InlineData ("OnMainMenuButtonPressed", "scene 1 (main menu) loaded", 3)]
	[InlineData ("OnNextButtonPressed", "levelMemebers[3] shown", 3)]
	[InlineData ("OnReplayButtonPressed", "levelMemebers[2] shown", 2)]
	public void ResultButtonsAfterAWinSaveProgressAndOpenTheirScene (string button, string opened, int mission)
	{
		Mission (2);
		// About 1.8 s after the three kills the result panel shows, so by 2 s the buttons are
		// usable.
		Run ("send melon ApplyDamage 1", "send melon ApplyDamage 1", "send melon ApplyDamage 1", "wait 2");
		// The chosen scene or mission is not expected within 0.42 s, only in the next 0.2 s;
		// winning mission 2 saves MaxLevels as 3.
		Assert.DoesNotContain ("scene", Run ($"send GameManager {button}", "wait 0.4"));
		var shown = Run ("wait 0.2");
		Assert.Contains ("saved MaxLevels = 3", shown);
		Assert.Contains (opened, shown);
		Assert.Equal (mission, MainGameInfo.currentMission);
	}

	[Fact]
	public void ReplayAfterALossKeepsTheMissionAndHigherSavedProgress ()
	{
		// The saved 5 is above what mission 2 would save, so no new save is expected.
		PlayerPrefs.SetInt ("MaxLevels", 5);
		Mission (2);
		MainGameInfo.health = 0;
		// Health 0 makes a loss, and 7 s reaches the fail panel.
		Run ("wait 7");
		var shown = Run ("send GameManager OnReplayButtonPressed", "wait 0.6");
		Assert.DoesNotContain ("saved", shown);
		Assert.Contains ("levelMemebers[2] shown", shown);
	}
}
