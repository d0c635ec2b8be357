/*
 * Resets the shared per-mission state in GlobalInfo.MainGameInfo, restores normal time and clamps
 * the chosen mission, then loads build scene 4 straight from Start.
 */
using UnityEngine;

public class LoadinBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start () {
        ResetVariables();
        Time.timeScale = 1f;
        // Keeps any out-of-range mission value within 0..10 before the next scene uses it.
        GlobalInfo.MainGameInfo.currentMission = Mathf.Clamp(GlobalInfo.MainGameInfo.currentMission, 0, 10);
        Application.LoadLevel(4);

    }

    // Update is called once per frame
    void Update () {
		
	}
    

    /// <summary>
    /// Each flag and counter returns to its starting value, with health at 100, so a new attempt
    /// does not carry over a previous mission's result.
    /// </summary>
    void ResetVariables()
    {
        GlobalInfo.MainGameInfo.enemyReachedTarget = false;
        GlobalInfo.MainGameInfo.pauseFlag = false;
        GlobalInfo.MainGameInfo.killedNumber = 0;
        GlobalInfo.MainGameInfo.levelCompleteFlag = false;
        GlobalInfo.MainGameInfo.levelFailFlag = false;
        GlobalInfo.MainGameInfo.health = 100;
        GlobalInfo.MainGameInfo.isFired = false;
        GlobalInfo.MainGameInfo.missedObjective = false;
        GlobalInfo.MainGameInfo.hitRockFlag = false;
    }
}
