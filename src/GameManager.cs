/*
 * Runs one mission of the shooting scene. Awake reads the shared mission index from MainGameInfo,
 * places and hides the player, activates that mission's enemy group, sets its timer and ammo, then
 * starts a timed briefing. Most state lives in the static MainGameInfo fields, which this class
 * and scene objects such as MelonBehaviour read and write; pauseFlag gates input, movement, the
 * timer and the checks. Update copies touch input into those fields, forwards movement to the
 * player by SendMessage, refreshes labels and, once half a second has passed, checks every frame
 * for clearance and failure. Clear and fail paths end in coroutines that show a panel and set
 * Time.timeScale to 0. The menu, next and replay buttons restore timeScale, save progress to
 * PlayerPrefs and load another scene.
 */
using UnityEngine;
using System.Collections;
using GlobalInfo;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Starts false and is set false on each FireReleased; Update sets it back to true once more
	/// than 0.01 s of unpaused time has built up, and FirePressed does nothing until then.
	/// </summary>
	private bool canFire;
	/// <summary>
	/// Tracks the zoom toggle. The pause, clear and fail paths call OnZoomButtonPressed while it is
	/// set, before pauseFlag becomes true, because OnZoomButtonPressed ignores calls while paused.
	/// </summary>
	private bool zoomFlag;
	private float fireTimeCounter;
	/// <summary>
	/// Builds up only in unpaused frames and is never reset, so the objective and failure checks
	/// start half a second in and then run every frame.
	/// </summary>
	private float levelFailCheckTimer;
	/// <summary>
	/// Set by a clear that stays under the coming-soon cap; ReplayDelay then steps currentMission
	/// back so the cleared mission is played again.
	/// </summary>
	private bool missionSuccess;
	/// <summary>
	/// Set only for missions 6 to 10 and stays 0 otherwise; Update shows it minus killedNumber as
	/// the remaining enemies.
	/// </summary>
	private int level_Enemy_Count;
	/// <summary>
	/// Escape is ignored until this is set by the end of the briefing or by OnSkip.
	/// </summary>
	private bool briefFinishedFlag;
	private bool briefingSkippedFlag;
	/// <summary>
	/// Indexed by currentMission, as are levelMemebers, cameraBezier, missionBriefingPanels and
	/// briefSounds, so each needs an entry for every mission index that is played.
	/// </summary>
	public Transform[] initPos;
	public float touchInterpolation;
	public GameObject[] levelMemebers;
	public GameObject actionCamera;
	public TouchController myTouchController;
	public Transform mainPlayer;
	public GameObject failPanel;
	public GameObject clearPanel;
	public GameObject pausePanel;
	public GameObject handler;
	public GameObject briefingCam;
	public GameObject[] missionBriefingPanels;
	public GameObject[] cameraBezier;
	public Text bulletNumber;
	public Text enemyNumber;
	public Text gameTime;
	public Text gameScore;
	public GameObject levelClearLabel;
	public GameObject levelFailLabel;
	public GameObject TimeUpLabel;
	public GameObject missedObjectgive;
	public GameObject comingSoonPanel;
	public GameObject mainCanvas;
	public GameObject mainUIPanel;
	public AudioSource buttonSound;
	public AudioClip tapClip;
	public AudioSource[] briefSounds;
	public GameObject weaponManager;	
	public GameObject woodland_Env;
	public GameObject military_Env;
	public GameObject snow_Env;
	public GameObject mountain_Env;
	public GameObject desert_Env;
	public GameObject sniper_Rifle;
	public GameObject miniMap;
	public UISprite aimCross;
	public Slider healthSlider;
	public Text white_Eagle_BulletCountLabel;
	public Text sniper_BulletCountLabel;
	/// <summary>
	/// Awake sets all three counts again (30, 30, 2) before the per-mission switch, so these
	/// initial values are replaced on every load. On mission 4 the second weapon uses bazooka_Count
	/// in place of sniper_Rifle_Count.
	/// </summary>
	private int white_Eagle_Count = 12;
	private int sniper_Rifle_Count = 20;
	private int bazooka_Count = 2;
	bool switchingFlag;
	/// <summary>
	/// Grows every unpaused frame and is reset on each switch; SwitchWeapon only acts once it
	/// exceeds 0.5 s.
	/// </summary>
	float switchingTimeCounter;
	
	void Awake ()
	{
		
		// Static fields keep their values across scene loads, so the fire flag, health, weapon and
		// kill count are reset here on each load.
		GlobalInfo.MainGameInfo.fireLaunchedFlag = false;
		GlobalInfo.MainGameInfo.health = 100f;
		GlobalInfo.MainGameInfo.currentWeaponType = WeaponType.White_Eage;
		GlobalInfo.MainGameInfo.killedNumber = 0;

		briefFinishedFlag = false;
		briefingSkippedFlag = false;

		mainPlayer.position = initPos[MainGameInfo.currentMission].position;
		mainPlayer.rotation = initPos[MainGameInfo.currentMission].rotation;

		// The player stays hidden during the briefing; the end of MissionBriefing or OnSkip turns
		// it back on.
		mainPlayer.gameObject.SetActive(false);

		white_Eagle_Count = 30;
		sniper_Rifle_Count = 30;
		bazooka_Count = 2;
	
		// Missions 0 to 5 get a 999 s timer and no enemy target. Missions 6 to 10 turn on
		// actionCamera and set a 180 or 240 s limit and an enemy target. Any other index falls to
		// default, which changes nothing.
		switch (GlobalInfo.MainGameInfo.currentMission)
		{
		case 0:
			GlobalInfo.MainGameInfo.gameTime = 999;
			GlobalInfo.MainGameInfo.currentBulletCount = 999;
			levelMemebers [MainGameInfo.currentMission].SetActive (true);
			break;
		case 1:
			GlobalInfo.MainGameInfo.gameTime = 999;
			GlobalInfo.MainGameInfo.currentBulletCount = 999;
			levelMemebers [MainGameInfo.currentMission].SetActive (true);
			break;
		case 2:
			GlobalInfo.MainGameInfo.gameTime = 999;
			GlobalInfo.MainGameInfo.currentBulletCount = 999;
			levelMemebers [MainGameInfo.currentMission].SetActive (true);
			break;
		case 3:
			GlobalInfo.MainGameInfo.gameTime = 999;
			GlobalInfo.MainGameInfo.currentBulletCount = 4999;
			levelMemebers [MainGameInfo.currentMission].SetActive (true);
			break;
		case 4:
			white_Eagle_Count = 100;
			GlobalInfo.MainGameInfo.gameTime = 999;
			GlobalInfo.MainGameInfo.currentBulletCount = 9990;
			levelMemebers [MainGameInfo.currentMission].SetActive (true);
			break;
		case 5:
			white_Eagle_Count = 32;
			sniper_Rifle_Count = 12;
			GlobalInfo.MainGameInfo.gameTime = 999;
			GlobalInfo.MainGameInfo.currentBulletCount = 999;
			levelMemebers [MainGameInfo.currentMission].SetActive (true);
			break;
		case 6:
			level_Enemy_Count = 40;
			sniper_Rifle_Count = 20;
			actionCamera.SetActive (true);
			GlobalInfo.MainGameInfo.gameTime = 240;
			GlobalInfo.MainGameInfo.currentBulletCount = 999;
			levelMemebers [MainGameInfo.currentMission].SetActive (true);
			break;
		case 7:
			level_Enemy_Count = 30;
			actionCamera.SetActive (true);
			GlobalInfo.MainGameInfo.gameTime = 240;
			GlobalInfo.MainGameInfo.currentBulletCount = 999;
			levelMemebers [MainGameInfo.currentMission].SetActive (true);
			break;
		case 8:
			level_Enemy_Count = 40;
			actionCamera.SetActive (true);
			GlobalInfo.MainGameInfo.gameTime = 180;
			GlobalInfo.MainGameInfo.currentBulletCount = 9999;
			levelMemebers [MainGameInfo.currentMission].SetActive (true);
			break;
		case 9:
			level_Enemy_Count = 50;
			actionCamera.SetActive (true);
			GlobalInfo.MainGameInfo.gameTime = 240;
			GlobalInfo.MainGameInfo.currentBulletCount = 99999;
			levelMemebers [MainGameInfo.currentMission].SetActive (true);
			break;
		case 10:
			level_Enemy_Count = 60;
			actionCamera.SetActive (true);
			GlobalInfo.MainGameInfo.gameTime = 180;
			GlobalInfo.MainGameInfo.currentBulletCount = 1000;
			levelMemebers [MainGameInfo.currentMission].SetActive (true);
			break;

		default:
			break;
		}
		// Holds Update at its early return, so there is no input, countdown or checks while the
		// briefing plays.
		GlobalInfo.MainGameInfo.pauseFlag = true;

		if (MainGameInfo.currentMission == 4) {
			sniper_BulletCountLabel.text = bazooka_Count.ToString ();
		} else {
			sniper_BulletCountLabel.text = sniper_Rifle_Count.ToString ();
		}
		white_Eagle_BulletCountLabel.text = white_Eagle_Count.ToString ();

		// Started by name so that OnSkip can stop it with StopCoroutine("MissionBriefing").
		StartCoroutine ("MissionBriefing");
	}

	IEnumerator MissionBriefing ()
	{
		cameraBezier [MainGameInfo.currentMission].SetActive (true);
		missionBriefingPanels [MainGameInfo.currentMission].SetActive (true);
		myTouchController.gameObject.SetActive (false);
		// Waits 10 s of scaled time; if OnSkip ran in the meantime, the coroutine has been
		// stopped, and briefingSkippedFlag keeps the setup below from running a second time.
		yield return new WaitForSeconds (10f);
		briefFinishedFlag = true;
		if (!briefingSkippedFlag) {
			mainCanvas.SetActive (true);
			cameraBezier [MainGameInfo.currentMission].SetActive (false);
			missionBriefingPanels [MainGameInfo.currentMission].SetActive (false);
			GlobalInfo.MainGameInfo.pauseFlag = false;
			mainPlayer.gameObject.SetActive (true);
			myTouchController.gameObject.SetActive (true);
			briefingCam.SetActive (false);
			miniMap.SetActive (true);
		}
	}

	void Update ()
	{
		// Once the briefing is over and the level is neither cleared nor failed, Escape toggles
		// pause and skips the rest of the frame.
		if (Input.GetKeyDown (KeyCode.Escape) && briefFinishedFlag) { //back button
			if (GlobalInfo.MainGameInfo.levelCompleteFlag || GlobalInfo.MainGameInfo.levelFailFlag) { //if level complete or fail
				return;
			}
			if (GlobalInfo.MainGameInfo.pauseFlag) { 
				OnResumeButtonPressed ();
				return;
			} else {
				OnPauseButtonPressed ();
				return;
			}
		}


		// While paused, nothing below runs: no countdown, input, checks or label updates.
		if (GlobalInfo.MainGameInfo.pauseFlag) {
			return;
		}
		gameScore.text = GlobalInfo.MainGameInfo.gameScore.ToString ();

		// The drag axis is made frame-rate independent and then clamped to [-1, 1]. For example,
		// an axis of 5 at deltaTime 0.02 with touchInterpolation 20 gives 2, which is clamped to
		// 1.
		GlobalInfo.MainGameInfo.scr_horSpeed = myTouchController.GetAxis ("Mouse X") * Time.deltaTime * touchInterpolation;
		GlobalInfo.MainGameInfo.scr_horSpeed = Mathf.Clamp (GlobalInfo.MainGameInfo.scr_horSpeed, -1f, 1f);

		GlobalInfo.MainGameInfo.scr_verSpeed = myTouchController.GetAxis ("Mouse Y") * Time.deltaTime * touchInterpolation;
		GlobalInfo.MainGameInfo.scr_verSpeed = Mathf.Clamp (GlobalInfo.MainGameInfo.scr_verSpeed, -1f, 1f);

		// The movement axes are used unscaled and reach the player through the SendMessage calls
		// at the end of Update.
		GlobalInfo.MainGameInfo.ch_VerSpeed = myTouchController.GetAxis ("Vertical");
		GlobalInfo.MainGameInfo.ch_HorSpeed = myTouchController.GetAxis ("Horizontal");
		// Maps health from 0..100 onto the slider's 0..1; for example, 75 shows as 0.75.
		healthSlider.value = GlobalInfo.MainGameInfo.health / 100f;

		levelFailCheckTimer += Time.deltaTime;

		if (levelFailCheckTimer > 0.5f) {

			CheckLevelObjectives ();
		
			CheckLevelFailure ();
		}

		// The countdown runs only while unpaused; CheckLevelFailure fails the level once it drops
		// below 0.
		GlobalInfo.MainGameInfo.gameTime -= Time.deltaTime;

		bulletNumber.text = "_";
		// For example, a target of 40 with 12 kills shows 28.
		enemyNumber.text = (level_Enemy_Count - GlobalInfo.MainGameInfo.killedNumber).ToString ();

		if (!canFire) {
			fireTimeCounter += Time.deltaTime;
			if (fireTimeCounter > 0.01f) {
				fireTimeCounter = 0;
				canFire = true;
			}
		}

		switchingTimeCounter += Time.deltaTime;

		if (MainGameInfo.currentMission == 4) {
			sniper_BulletCountLabel.text = bazooka_Count.ToString ();
		} else {
			sniper_BulletCountLabel.text = sniper_Rifle_Count.ToString ();
		}
		white_Eagle_BulletCountLabel.text = white_Eagle_Count.ToString ();
	
		mainPlayer.SendMessage ("UpdateHorizontal", GlobalInfo.MainGameInfo.ch_HorSpeed, SendMessageOptions.DontRequireReceiver);
		mainPlayer.SendMessage ("UpdateVertical", GlobalInfo.MainGameInfo.ch_VerSpeed, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Spends one round of the current weapon: the White_Eage count, or else the bazooka on mission
	/// 4 and the sniper on other missions. The clamp keeps each count from going below 0, and
	/// CheckLevelFailure fails the level when both weapons are empty.
	/// </summary>
	public void OnPerfectShot ()
	{
		if (GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.White_Eage) {
			white_Eagle_Count--;
			white_Eagle_Count = Mathf.Clamp (white_Eagle_Count, 0, 100);
		} else {
			if (MainGameInfo.currentMission == 4) {
				bazooka_Count--;
				bazooka_Count = Mathf.Clamp (bazooka_Count, 0, 10);
			} else {
				sniper_Rifle_Count--;
				sniper_Rifle_Count = Mathf.Clamp (sniper_Rifle_Count, 0, 100);
			}
		}
	}


	void OnTriggerEnter (Collider col)
	{
	}

	void CheckLevelObjectives ()
	{
		if (GlobalInfo.MainGameInfo.levelFailFlag || GlobalInfo.MainGameInfo.levelCompleteFlag) {
			return;
		}
		// The mission counts as cleared when its enemy group has no child objects left.
		if (levelMemebers [GlobalInfo.MainGameInfo.currentMission].transform.childCount == 0) {
			missionSuccess = true;
			GlobalInfo.MainGameInfo.levelCompleteFlag = true;
		}
		if (GlobalInfo.MainGameInfo.levelCompleteFlag) {
			if (zoomFlag) {
				OnZoomButtonPressed ();
			}
			mainUIPanel.SetActive (false);
			mainPlayer.gameObject.SetActive (false);
			myTouchController.gameObject.SetActive (false);
			GlobalInfo.MainGameInfo.pauseFlag = true;
			levelClearLabel.SetActive (true);
			// currentMission is advanced at once, so Next loads the following mission and Replay
			// relies on missionSuccess to step back. levelCompleteFlag stays set, so the early
			// return above keeps this block from running again.
			GlobalInfo.MainGameInfo.currentMission++;
			StartCoroutine (LevelClearAction ());
		}
	}

	IEnumerator LevelClearAction ()
	{
		yield return new WaitForSeconds (1f);

		// For example, clearing mission 6 makes currentMission 7, which shows the coming-soon
		// panel, sets the index back to 6 and clears missionSuccess, so Replay plays mission 6
		// again without a further decrement.
		if (GlobalInfo.MainGameInfo.currentMission >= 7) {
			comingSoonPanel.SetActive (true);
			GlobalInfo.MainGameInfo.currentMission = 6;
			missionSuccess = false;
		} else {
			clearPanel.SetActive (true);
		}
		yield return new WaitForSeconds (0.1f);
		// The freeze comes last because WaitForSeconds uses scaled time and would not finish once
		// timeScale is 0.
		Time.timeScale = 0;
	}

	/// <summary>
	/// Checks the causes of failure in a fixed order: time, health, enemy reaching its target,
	/// missed objective, then ammo. It acts only on the first that matches, and the levelFailFlag
	/// it sets makes later calls return early.
	/// </summary>
	void CheckLevelFailure ()
	{
		if (GlobalInfo.MainGameInfo.levelFailFlag || GlobalInfo.MainGameInfo.levelCompleteFlag || GlobalInfo.MainGameInfo.pauseFlag) {
			return;
		}
		if (GlobalInfo.MainGameInfo.gameTime < 0f) {
			GlobalInfo.MainGameInfo.levelFailFlag = true;
			mainUIPanel.SetActive (false);
			myTouchController.gameObject.SetActive (false);
			TimeUpLabel.SetActive (true);
			StartCoroutine (LevelFailAction ());
			return;
		} else if (GlobalInfo.MainGameInfo.health <= 0) {
			GlobalInfo.MainGameInfo.levelFailFlag = true;
			mainUIPanel.SetActive (false);
			myTouchController.gameObject.SetActive (false);
			levelFailLabel.SetActive (true);
			StartCoroutine (LevelFailAction ());
			return;
		} else if (GlobalInfo.MainGameInfo.enemyReachedTarget) {
			GlobalInfo.MainGameInfo.levelFailFlag = true;
			mainUIPanel.SetActive (false);
			myTouchController.gameObject.SetActive (false);
			levelFailLabel.SetActive (true);
			StartCoroutine (LevelFailAction ());
			return;
		} else if (GlobalInfo.MainGameInfo.missedObjective) {
			GlobalInfo.MainGameInfo.levelFailFlag = true;
			mainUIPanel.SetActive (false);
			myTouchController.gameObject.SetActive (false);
			missedObjectgive.SetActive (true);
			StartCoroutine (LevelFailAction ());
			return;
		} else if (white_Eagle_Count == 0) {
			if (GlobalInfo.MainGameInfo.currentMission == 4) {
				if (bazooka_Count == 0) {
					GlobalInfo.MainGameInfo.levelFailFlag = true;
					mainUIPanel.SetActive (false);
					myTouchController.gameObject.SetActive (false);
					missedObjectgive.SetActive (true);
					StartCoroutine (LevelFailAction ());
					return;
				}
			} else if (sniper_Rifle_Count == 0) {
				GlobalInfo.MainGameInfo.levelFailFlag = true;
				mainUIPanel.SetActive (false);
				myTouchController.gameObject.SetActive (false);
				missedObjectgive.SetActive (true);
				StartCoroutine (LevelFailAction ());
				return;
			}
		}
	}

	/// <summary>
	/// Shows the fail label for 2 s, then hides the player and pauses, waits 4 s more before the
	/// panel appears, and sets timeScale to 0 only after that frame ends.
	/// </summary>
	IEnumerator LevelFailAction ()
	{
		yield return new WaitForSeconds (2f);
		if (zoomFlag) {
			OnZoomButtonPressed ();
		}
		mainPlayer.gameObject.SetActive (false);
		GlobalInfo.MainGameInfo.pauseFlag = true;
		yield return new WaitForSeconds (4f);
		failPanel.SetActive (true);
		yield return new WaitForEndOfFrame ();
		Time.timeScale = 0;
	}

	public void OnPauseButtonPressed ()
	{
		mainUIPanel.SetActive (false);
		miniMap.SetActive (false);
		if (zoomFlag) {
			OnZoomButtonPressed ();
		}
		mainPlayer.gameObject.SetActive (false);
		myTouchController.gameObject.SetActive (false);
		GlobalInfo.MainGameInfo.pauseFlag = true;
		pausePanel.SetActive (true);
		// Time is frozen after 0.5 s. Until then, only pauseFlag holds the game. Started by name so
		// that leaving the pause first can stop it.
		StartCoroutine ("ActionDelay", 0.5f);
	}

	IEnumerator ActionDelay (float val)
	{
		yield return new WaitForSeconds (val);
		Time.timeScale = 0;
	}

	public void OnResumeButtonPressed ()
	{
		if (MainGameInfo.currentMission == 7) {
			mainUIPanel.SetActive (true);
		}
		StopCoroutine ("ActionDelay");
		Time.timeScale = 1;
		miniMap.SetActive (true);
		myTouchController.gameObject.SetActive (true);
		GlobalInfo.MainGameInfo.pauseFlag = false;
		mainPlayer.gameObject.SetActive (true);
		buttonSound.PlayOneShot (tapClip);
		// Hides the pause panel 0.01 s after resuming, with time already running again.
		StartCoroutine (ReverseActionDelay (0.01f));
	}

	IEnumerator ReverseActionDelay (float val)
	{
		yield return new WaitForSeconds (val);
		pausePanel.SetActive (false);
	}

	public void OnMainMenuButtonPressed ()
	{
		StopCoroutine ("ActionDelay");
		buttonSound.PlayOneShot (tapClip);
		StartCoroutine (MainMenuDelay ());
	}

	IEnumerator MainMenuDelay ()
	{
		// timeScale is restored before the wait because WaitForSeconds would never finish at 0.
		Time.timeScale = 1f;
		yield return new WaitForSeconds (0.5f);
		// Stores the highest mission index reached under MaxLevels. PlayerPrefs.GetInt returns 0
		// when the key is absent, so any index above 0 is saved the first time.
		if (GlobalInfo.MainGameInfo.currentMission > PlayerPrefs.GetInt ("MaxLevels")) {
			PlayerPrefs.SetInt ("MaxLevels", GlobalInfo.MainGameInfo.currentMission);
		}
		Application.LoadLevel (1);
	}

	public void OnNextButtonPressed ()
	{
		Time.timeScale = 1f;
		buttonSound.PlayOneShot (tapClip);
		StartCoroutine (NextDelay ());
	}

	IEnumerator NextDelay ()
	{
		yield return new WaitForSeconds (0.5f);
		if (GlobalInfo.MainGameInfo.currentMission > PlayerPrefs.GetInt ("MaxLevels")) {
			PlayerPrefs.SetInt ("MaxLevels", GlobalInfo.MainGameInfo.currentMission);
		}
		// Loads build index 3 with currentMission already advanced by CheckLevelObjectives.
		Application.LoadLevel (3);
	}

	public void OnReplayButtonPressed ()
	{
		StopCoroutine ("ActionDelay");
		Time.timeScale = 1f;
		buttonSound.PlayOneShot (tapClip);
		StartCoroutine (ReplayDelay ());
	}

	IEnumerator ReplayDelay ()
	{
		yield return new WaitForSeconds (0.5f);
		if (GlobalInfo.MainGameInfo.currentMission > PlayerPrefs.GetInt ("MaxLevels")) {
			PlayerPrefs.SetInt ("MaxLevels", GlobalInfo.MainGameInfo.currentMission);
		}
		// Progress is saved before the decrement, so replaying a cleared mission still keeps the
		// next one recorded in MaxLevels.
		if (missionSuccess) {
			GlobalInfo.MainGameInfo.currentMission--;
			Time.timeScale = 1;
			Application.LoadLevel (3);
		} else {
			Time.timeScale = 1;
			Application.LoadLevel (3);
		}
	}

	public void OnZoomButtonPressed ()
	{
		// Ignoring the call while paused keeps zoomFlag in step with the player's OnZoom toggle.
		if (GlobalInfo.MainGameInfo.pauseFlag) {
			return;
		}
		zoomFlag = !zoomFlag;
		mainPlayer.SendMessage ("OnZoom", SendMessageOptions.DontRequireReceiver);
	}

	public void OnShotButtonPressed ()
	{
		if (GlobalInfo.MainGameInfo.pauseFlag) {
			return;
		}
		// When exactly one bullet remains, a 5 s timer starts that sets enemyReachedTarget;
		// CheckLevelFailure then fails the level unless it has already been cleared.
		if (GlobalInfo.MainGameInfo.currentBulletCount == 1) {	
			StartCoroutine (BulletAction ());
		}
		mainPlayer.SendMessage ("OnShoot", SendMessageOptions.DontRequireReceiver);
	}

	IEnumerator BulletAction ()
	{
		yield return new WaitForSeconds (5);
		GlobalInfo.MainGameInfo.enemyReachedTarget = true;
	}

	/// <summary>
	/// Does the same setup as the end of MissionBriefing, and sets briefingSkippedFlag so that setup is
	/// not repeated.
	/// </summary>
	public void OnSkip ()
	{
		briefFinishedFlag = true;
		StopCoroutine ("MissionBriefing");
		briefingSkippedFlag = true;
		mainCanvas.SetActive (true);
		mainPlayer.gameObject.SetActive (true);
		cameraBezier [MainGameInfo.currentMission].SetActive (false);
		missionBriefingPanels [MainGameInfo.currentMission].SetActive (false);
		GlobalInfo.MainGameInfo.pauseFlag = false;
		miniMap.SetActive (true);
		myTouchController.gameObject.SetActive (true);
		briefingCam.SetActive (false);
	}

	public void OnBriefMessageFinished ()
	{
		briefSounds [MainGameInfo.currentMission].gameObject.SetActive (false);
	}

	public void Zoom ()
	{
		// Sends AimDown to each direct child of weaponManager.
		foreach (Transform child in weaponManager.transform) {
			child.gameObject.SendMessage ("AimDown", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void SwitchWeapon ()
	{
		// Alternates between White_Eage and Aoc at most once per 0.5 s, turns the sniper scope off
		// and tells weaponManager to change weapon.
		if (switchingTimeCounter > .5f) {
			if (MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.White_Eage) {
				GlobalInfo.MainGameInfo.currentWeaponType = WeaponType.Aoc;
			} else {
				GlobalInfo.MainGameInfo.currentWeaponType = WeaponType.White_Eage;
			}
			sniper_Rifle.SendMessage ("SetScopeOff", SendMessageOptions.DontRequireReceiver);
			switchingTimeCounter = 0;
			switchingFlag = true;
			weaponManager.SendMessage ("OnChangeWeapon", SendMessageOptions.DontRequireReceiver);
		}
		
	}
	
	public void FirePressed ()
	{
		// fireLaunchedFlag is set on any unpaused press, even with the current weapon empty.
		// ShotDown reaches weaponManager's children only when the current weapon still has rounds.
		if (canFire) {
			if (!GlobalInfo.MainGameInfo.pauseFlag) {
				GlobalInfo.MainGameInfo.fireLaunchedFlag = true;
			}
			if (GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.White_Eage && white_Eagle_Count == 0) {
				return;
			}
			if (MainGameInfo.currentMission == 4) {
				if (GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Aoc && bazooka_Count == 0) {
					return;
				}
			} else {
				if (GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Aoc && sniper_Rifle_Count == 0) {
					return;
				}
			}
			foreach (Transform child in weaponManager.transform) {
				child.gameObject.SendMessage ("ShotDown", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public void FireReleased ()
	{
		// Clearing canFire starts the cooldown in Update even when the weapon is empty; ShotUp
		// uses the same ammo checks as FirePressed.
		canFire = false;
		if (GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.White_Eage && white_Eagle_Count == 0) {
			return;
		}
		if (MainGameInfo.currentMission == 4) {
			if (GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Aoc && bazooka_Count == 0) {
				return;
			}
		} else {
			if (GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Aoc && sniper_Rifle_Count == 0) {
				return;
			}
		}
		foreach (Transform child in weaponManager.transform) {
			child.gameObject.SendMessage ("ShotUp", SendMessageOptions.DontRequireReceiver);
		}
	}
}
