/*
 * Turns sound and music on at every launch, then loads build scene 1 from Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplashBehaviour : MonoBehaviour {

	void Start ()
    {
        GlobalInfo.MainGameInfo.soundFlag = true;
        GlobalInfo.MainGameInfo.musicFlag = true;
        Application.LoadLevel (1);
    }
	void Update () {
		
	}      
}
