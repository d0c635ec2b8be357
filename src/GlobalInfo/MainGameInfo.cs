/*
 * Holds the state that GameManager, the melons and other scripts share, as static fields that keep
 * their values across scene loads. These cover the weapon, the pause, clear and fail flags, health
 * and damage values, the per-frame input speeds written by GameManager, the timer, score, kills
 * and the current mission index.
 */
using UnityEngine;
namespace GlobalInfo
{
	public static class MainGameInfo
	{
		public static WeaponType
			currentWeaponType;
		public static bool soundFlag = true;
		public static bool musicFlag = true;
		public static bool fireLaunchedFlag;
		public static bool enemyReachedTarget;
		public static bool pauseFlag;
		public static bool levelCompleteFlag;
		public static bool levelFailFlag;
		public static bool isFired;
		public static bool leadboltFlag;
		public static bool missedObjective;
		public static bool hitRockFlag;
		/// <summary>
		/// Ranges from 0 to 100; GameManager sets it to 100 on each load and fails the level at 0
		/// or below.
		/// </summary>
		public static float health = 100;
		public static float m4_Health_Damage = 3;
		public static float ak_Health_Damage = 2.5f;
		public static float white_Health_Damage = 10f;
		public static float grenade_Health_Damage = 100;
		public static float scr_horSpeed;
		public static float scr_verSpeed;
		public static float ch_VerSpeed;
		public static float ch_HorSpeed;
		public static float gameTime;
		public static int gameScore;
		public static int killedNumber;
		public static int currentMission;
		public static int currentBulletCount;
		public static int maxLevelIndex;
		public static int missedMelon;
	}
}
