/*
 * Moves a melon along its negative forward axis at a new random speed each unpaused frame. Damage
 * destroys it for 100 points and a kill, while touching Terrain destroys it and counts a miss.
 */
using UnityEngine;
using GlobalInfo;

public class MelonBehaviour : MonoBehaviour
{

	void Start ()
	{

	}

	void Update ()
	{
		if (!GlobalInfo.MainGameInfo.pauseFlag) {
			transform.Translate (-transform.forward * Time.deltaTime * Random.Range (0.1f, 0.3f), Space.World);
		}
	}

	public void ApplyDamage (int damage)
	{
		Destroy (gameObject);
		GlobalInfo.MainGameInfo.gameScore += 100;
		GlobalInfo.MainGameInfo.killedNumber += 1;
	}

	void OnCollisionEnter (Collision col)
	{
		if (col.gameObject.CompareTag ("Terrain")) {
			GlobalInfo.MainGameInfo.missedMelon += 1;
			Destroy (gameObject);
		}
	}
}
