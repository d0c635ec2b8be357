/*
 * Shows which of ten missions are unlocked and starts the one picked. Awake reads the saved
 * highest unlocked index from PlayerPrefs into the shared GlobalInfo.MainGameInfo, clamps it to
 * 0..9 and sets a lock image per mission. Each OnMission_N handler checks that index, stores the
 * zero-based choice in currentMission and loads build scene 3 after half a second. Escape or the
 * back button plays the click and loads scene 1 after the same delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectController : MonoBehaviour
{
    /// <summary>
    /// Lock overlays, one per mission in order; Awake indexes slots 0 to 9, so the array needs at
    /// least ten entries.
    /// </summary>
    public GameObject[] unlock_Images;

    public AudioSource buttonAudioSource;
    public AudioClip buttonClip;

    void Awake()
    {
        //Getting the max level index int value
        GlobalInfo.MainGameInfo.maxLevelIndex = PlayerPrefs.GetInt("MaxLevels");
        // GetInt returns 0 when the key is absent, so a fresh install unlocks only the first
        // mission; the clamp keeps both loops inside the ten-slot array.
        GlobalInfo.MainGameInfo.maxLevelIndex = Mathf.Clamp(GlobalInfo.MainGameInfo.maxLevelIndex, 0, 9);
        // Example: maxLevelIndex 3 hides locks 0 to 3 here, and the second loop shows locks 4 to
        // 9.
        for (int i = 0; i < GlobalInfo.MainGameInfo.maxLevelIndex + 1; i ++)
        {
            unlock_Images[i].SetActive(false);
        }

        for (int i = GlobalInfo.MainGameInfo.maxLevelIndex + 1; i < 10; i++)
        {
            unlock_Images[i].SetActive(true);
        }

        // WaitForSeconds runs on scaled time, so if an earlier scene left timeScale at 0 the delay
        // coroutines here would never finish.
        Time.timeScale = 1f;
    }


    void Start ()
    {

    }

    void Update ()
    {
        if (Input.GetKeyDown (KeyCode.Escape))
        {
            OnMainMenuBackButtonPressed ();
        }
    }

    public void OnMainMenuBackButtonPressed ()
    {
        StartCoroutine (Delay ());
    }

    IEnumerator Delay ()
    {
        buttonAudioSource.PlayOneShot(buttonClip);
        yield return new WaitForSeconds (0.5f);
        Application.LoadLevel (1);
    }

    public void OnMission_1 ()
    {
        
        // The first mission has no unlock check.
        buttonAudioSource.PlayOneShot(buttonClip);
        GlobalInfo.MainGameInfo.currentMission = 0;
        StartCoroutine(ButtonDelay());
    }

    public void OnMission_2()
    {
        // The click plays before the check, so a locked button still sounds but loads nothing;
        // mission N needs maxLevelIndex of at least N-1, as in each handler below.
        buttonAudioSource.PlayOneShot(buttonClip);
        if (GlobalInfo.MainGameInfo.maxLevelIndex < 1)
        {
            return;
        }
        GlobalInfo.MainGameInfo.currentMission = 1;
        StartCoroutine(ButtonDelay());
    }

    public void OnMission_3()
    {
        buttonAudioSource.PlayOneShot(buttonClip);
        if (GlobalInfo.MainGameInfo.maxLevelIndex < 2)
        {
            return;
        }
        GlobalInfo.MainGameInfo.currentMission = 2;
        StartCoroutine(ButtonDelay());
    }

    public void OnMission_4()
    {
        buttonAudioSource.PlayOneShot(buttonClip);
        if (GlobalInfo.MainGameInfo.maxLevelIndex < 3)
        {
            return;
        }
        GlobalInfo.MainGameInfo.currentMission = 3;
        StartCoroutine(ButtonDelay());
    }

    public void OnMission_5()
    {
        buttonAudioSource.PlayOneShot(buttonClip);
        if (GlobalInfo.MainGameInfo.maxLevelIndex < 4)
        {
            return;
        }
        GlobalInfo.MainGameInfo.currentMission = 4;
        StartCoroutine(ButtonDelay());
    }

    public void OnMission_6()
    {
        buttonAudioSource.PlayOneShot(buttonClip);
        if (GlobalInfo.MainGameInfo.maxLevelIndex < 5)
        {
            return;
        }
        GlobalInfo.MainGameInfo.currentMission = 5;
        StartCoroutine(ButtonDelay());
    }

    public void OnMission_7()
    {
        buttonAudioSource.PlayOneShot(buttonClip);
        if (GlobalInfo.MainGameInfo.maxLevelIndex < 6)
        {
            return;
        }
        GlobalInfo.MainGameInfo.currentMission = 6;
        StartCoroutine(ButtonDelay());
    }

    public void OnMission_8()
    {
        buttonAudioSource.PlayOneShot(buttonClip);
        if (GlobalInfo.MainGameInfo.maxLevelIndex < 7)
        {
            return;
        }
        GlobalInfo.MainGameInfo.currentMission = 7;
        StartCoroutine(ButtonDelay());
    }

    public void OnMission_9()
    {
        buttonAudioSource.PlayOneShot(buttonClip);
        if (GlobalInfo.MainGameInfo.maxLevelIndex < 8)
        {
            return;
        }
        GlobalInfo.MainGameInfo.currentMission = 8;
        StartCoroutine(ButtonDelay());
    }

    public void OnMission_10()
    {
        buttonAudioSource.PlayOneShot(buttonClip);
        if (GlobalInfo.MainGameInfo.maxLevelIndex < 9)
        {
            return;
        }
        GlobalInfo.MainGameInfo.currentMission = 9;
        StartCoroutine(ButtonDelay());
    }

    /// <summary>
    /// currentMission is set before this starts, so the choice is already in GlobalInfo when the
    /// next scene loads.
    /// </summary>
    IEnumerator ButtonDelay ()
    {
        yield return new WaitForSeconds (0.5f);
        Application.LoadLevel (3);
    }


}
