/*
 * Drives the menu panels, the sound toggle and scene changes. menustate records whether the exit
 * confirmation (0) or the feature panel (1) is showing, and Escape switches between them through
 * the same handlers the buttons use. Every frame Update copies GlobalInfo.MainGameInfo.soundFlag
 * into the button sprite and the global AudioListener volume, so the toggle handler only flips the
 * flag. Play and skip show the loading panel and load build scene 2 after three seconds; other
 * buttons open external pages.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuBehaviour : MonoBehaviour
{
    public GameObject featurePanel, exitPanel, openingPanel;
    public Button  soundButton;
    public GameObject mainCanvas,briefObject, briefSound, loadingPanel;

    public Sprite sound_On, sound_Off;

    public AudioSource buttonAudioSource;
    public AudioClip buttonClip;

    /// <summary>
    /// 1 means the feature panel is showing, 0 the exit panel; Escape reads it to decide which way
    /// to switch.
    /// </summary>
    private int menustate = 1;

    IEnumerator Start (){
        // The saved unlock index reaches GlobalInfo only after this 0.1 s wait, not on the first
        // frame.
        yield return new WaitForSeconds(0.1f);
        menustate = 1;
        //Getting the max level index int value
        GlobalInfo.MainGameInfo.maxLevelIndex = PlayerPrefs.GetInt("MaxLevels");

        
    }

    void Update ()
    {

        // Setting the sprite every frame keeps the icon in step even when soundFlag changes
        // outside this class.
        if (GlobalInfo.MainGameInfo.soundFlag)
        {
            soundButton.GetComponent<Image>().sprite = sound_On;
        }
        else
        {
            soundButton.GetComponent<Image>().sprite = sound_Off;
        }

        if (Input.GetKeyUp (KeyCode.Escape))
        {
        }
        
        if (Input.GetKeyDown (KeyCode.Escape))
        {
            switch (menustate)
            {
                // With the exit panel open, Escape closes it; from the feature panel it opens it;
                // any other value does nothing.
                case 0:
                    menustate = 1;
                    OnNoExitPressed ();
                    break;
                case 1:
                    OnExitButtonPressed ();
                    menustate = 0;
                    break;
                default:
                    break;
            }
        }
        #region sound


        // AudioListener.volume is global, so muting here silences every source in the scene, the
        // click sounds included.
        if (GlobalInfo.MainGameInfo.soundFlag)
        {
            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.volume = 0;
        }
        #endregion sound

    }
    #region button selection
    public void OnSoundButtonPressed ()
    {
        buttonAudioSource.PlayOneShot(buttonClip);
        GlobalInfo.MainGameInfo.soundFlag = !GlobalInfo.MainGameInfo.soundFlag;

    }

    public void OnExitButtonPressed ()
    {
        menustate = 0;
        buttonAudioSource.PlayOneShot(buttonClip);
        featurePanel.SetActive (false);
        exitPanel.SetActive (true);

    }

    public void OnMoreButtonPressed ()
    {
        buttonAudioSource.PlayOneShot(buttonClip);
        StartCoroutine (MoreDelay ());
    }

    public void OnRateButtonPressed ()
    {
        buttonAudioSource.PlayOneShot(buttonClip);
        StartCoroutine (RateDelay ());
    }
    /// <summary>
    /// The 0.2 s pause lets the click start before the app hands off to an outside page.
    /// </summary>
    IEnumerator MoreDelay ()
    {
        yield return new WaitForSeconds (0.2f);
        Application.OpenURL ("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
    }

    IEnumerator RateDelay ()
    {
        yield return new WaitForSeconds (0.2f);
        Application.OpenURL ("market://details?id=YOUR_APP_ID");
    }
    public void OnPlayButtonPressed ()
    {
        buttonAudioSource.PlayOneShot(buttonClip);
        featurePanel.SetActive (false);
        StartCoroutine (Delay ());
		Debug.Log ("       ");
    }

    IEnumerator Delay ()
    {     
        // The loading panel appears before the wait, so it stays up for the three seconds until
        // scene 2 loads.
        loadingPanel.SetActive (true);
        yield return new WaitForSeconds (3.0f);       
        Application.LoadLevel (2);
    }

    public void OnYesExitPressed ()
    {
        buttonAudioSource.PlayOneShot(buttonClip);
        Application.Quit ();
    }

    public void OnNoExitPressed ()
    {
        menustate = 1;
        buttonAudioSource.PlayOneShot(buttonClip);
        exitPanel.SetActive (false);
        featurePanel.SetActive (true);

    }

    public void OnBriefFinished ()
    {

        // Only the brief's sound object is switched off; briefObject is left as it is.
        briefSound.SetActive (false);
    }


    public void OnSkip ()
    {
        StartCoroutine (SkipDelay ());
    }
    IEnumerator SkipDelay ()
    {
        // Swaps the opening panel for the main canvas, then follows the same three-second loading
        // path as Play, without the click sound.
        openingPanel.SetActive (false);
        mainCanvas.SetActive (true);
        loadingPanel.SetActive (true);
        yield return new WaitForSeconds (3.0f);
        Application.LoadLevel (2);
    }

    public void PrivacyPolicy()
    {
        Application.OpenURL("http://www.studio-site.example/privacy-policy.php");
    }

    public void MissionIGI2()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_OTHER_APP_ID");
    }

    #endregion button selection
}
