/*
 * Runs the main menu and its popups. Each popup has a flag; Update disables menuSelector while any
 * flag or the options screen is up, and routes Jump and Exit to whichever popup is open. The menu
 * callbacks either open popups or load scenes: continuing loads saved data or reports an error, a
 * new game warns before wiping an existing save, and GoPlay resets progress and loads SceneMap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using MoreMountains.CorgiEngine;
using UnitySampleAssets.CrossPlatformInput;

public class SceneMainMenu : MonoBehaviour
{
    public GameObject title;
    /// <summary>
    /// True while popupInfo fades in or out. It blocks both the menu and the info popup's Jump, so
    /// a press mid-fade is ignored.
    /// </summary>
    bool isPopupInfoProgress;
    bool isPopupInfoShown;
    bool isPopupInfoResetShown;
    bool isPopupInfoDataErrorShown;
    bool isPopupConfirmExitShown;
    public GameObject popupInfo;
    public GameObject popupInfoReset;
    public GameObject popupInfoDataError;
    public GameObject popupConfirmExit;
    public MenuSelector menuSelector;
    public GameObject controlNote;
    public ScreenOptions screenOptions;

	void Start ()
	{
        Time.timeScale = 1;
        // Returning to the menu always restarts stage selection at stage 0 with unpaused time.
        Globals.currentStageIndex = 0;
        iTween.MoveFrom(title, iTween.Hash("time", 1f, "y", title.transform.position.y - 1, "easetype", iTween.EaseType.easeOutBack));
        popupInfo.SetActive(false);
        popupInfoReset.SetActive(false);
        
        // Without save data the first menu entry is removed.
        if (!DataManager.Instance.HasSaveData()) {
            menuSelector.RemoveMenuAt(0);
        }
	}
	void Update ()
	{
        // Recomputed every frame from all the popup flags, so no show or hide call has to touch
        // menuSelector.
        menuSelector.isEnabled = !(screenOptions.isShown || isPopupInfoShown || isPopupInfoProgress || isPopupInfoResetShown || isPopupInfoDataErrorShown || isPopupConfirmExitShown);
        controlNote.SetActive(!screenOptions.isShown);
        // In the confirm-exit dialog, Exit closes it and Jump quits. With no dialog open, Exit
        // opens it, but only while the menu is enabled.
        if (isPopupConfirmExitShown) {
            if (CrossPlatformInputManager.GetButtonDown("Exit")) {
                HideConfirmExit();
                SoundManager.PlaySFX("sfx_ui_click_2");
            } else if (CrossPlatformInputManager.GetButtonDown("Jump")) {
                Application.Quit();
                Debug.Log("EXIT");
                SoundManager.PlaySFX("sfx_ui_click_2");
            }
        } else {
            if (menuSelector.isEnabled) {
                if (CrossPlatformInputManager.GetButtonDown("Exit")) {
                    ShowConfirmExit();
                    SoundManager.PlaySFX("sfx_ui_click_2");
                }
            }
        }
        // In the reset warning, Exit cancels and Jump wipes data through GoPlay. The plain info
        // popup takes only Jump, and only after its fade-in has finished.
        if (isPopupInfoResetShown) {
            if (CrossPlatformInputManager.GetButtonDown("Exit")) {
                HideInfoReset();
                SoundManager.PlaySFX("sfx_ui_click_2");
            } else if (CrossPlatformInputManager.GetButtonDown("Jump")) {
                GoPlay();
                SoundManager.PlaySFX("sfx_ui_click_2");
            }
        } else {
            if (!isPopupInfoProgress) {
                if (isPopupInfoShown) {
                    if (CrossPlatformInputManager.GetButtonDown("Jump")) {
                        GoPlay();
                        SoundManager.PlaySFX("sfx_ui_click_2");
                    }
                }
            }
        }
        if (isPopupInfoDataErrorShown) {
			if (CrossPlatformInputManager.GetButtonDown("Jump")) {
                HideInfoDataError();
                SoundManager.PlaySFX("sfx_ui_click_2");
            }
        }
	}

    public void ShowInfoReset()
    {
        isPopupInfoResetShown = true;
        StartCoroutine(ShowInfoResetCo());
    }
    /// <summary>
    /// The Show*Co coroutines activate a popup and fade it to full alpha over 0.3 s; the matching
    /// Hide methods deactivate it at once without a fade.
    /// </summary>
    IEnumerator ShowInfoResetCo()
    {
        popupInfoReset.SetActive(true);
        iTween.FadeTo(popupInfoReset, 1, 0.3f);
        yield return new WaitForSeconds(0.3f);
    }
    public void HideInfoReset()
    {
        popupInfoReset.SetActive(false);
        isPopupInfoResetShown = false;
    }

    public void ShowInfoDataError()
    {
        isPopupInfoDataErrorShown = true;
        StartCoroutine(ShowInfoDataErrorCo());
    }
    IEnumerator ShowInfoDataErrorCo()
    {
        popupInfoDataError.SetActive(true);
        iTween.FadeTo(popupInfoDataError, 1, 0.3f);
        yield return new WaitForSeconds(0.3f);
    }
    public void HideInfoDataError()
    {
        popupInfoDataError.SetActive(false);
        isPopupInfoDataErrorShown = false;
    }
    
    public void ShowConfirmExit()
    {
        isPopupConfirmExitShown = true;
        StartCoroutine(ShowConfirmExitCo());
    }
    IEnumerator ShowConfirmExitCo()
    {
        popupConfirmExit.SetActive(true);
        iTween.FadeTo(popupConfirmExit, 1, 0.3f);
        yield return new WaitForSeconds(0.3f);
    }
    public void HideConfirmExit()
    {
        popupConfirmExit.SetActive(false);
        isPopupConfirmExitShown = false;
    }

    public void ShowInfo()
    {
        isPopupInfoProgress = true;
        isPopupInfoShown = true;
        StartCoroutine(ShowInfoCo());
    }
    IEnumerator ShowInfoCo()
    {
        popupInfo.SetActive(true);
        iTween.FadeTo(popupInfo, 1, 0.3f);
        yield return new WaitForSeconds(0.3f);
        isPopupInfoProgress = false;
    }

    /// <summary>
    /// Unlike the other Hide methods, this fades popupInfo out over 0.3 s and keeps input blocked
    /// until the popup is deactivated.
    /// </summary>
    public void HideInfo()
    {
        isPopupInfoProgress = true;
        isPopupInfoShown = false;
        StartCoroutine(HideInfoCo());
    }
    IEnumerator HideInfoCo()
    {
        iTween.FadeTo(popupInfo, 0, 0.3f);
        yield return new WaitForSeconds(0.3f);
        popupInfo.SetActive(false);
        isPopupInfoProgress = false;
    }
    public void MenuContinueSelected()
    {
        // LoadData reports success. On failure the data error popup opens instead of the map, and
        // Jump closes it.
        bool isLoaded = DataManager.Instance.LoadData();
        Debug.Log(isLoaded);
        if (isLoaded) {
            SceneManager.LoadScene("SceneMap");
        } else {
            ShowInfoDataError();
        }
    }
    public void MenuNewGameSelected()
    {
        // Ignored while popupInfo is already active, so selecting again does not restart it.
        if (!popupInfo.activeSelf) {
            if (DataManager.Instance.HasSaveData()) {
                ShowInfoReset();
            } else {
                ShowInfo();
            }
        }
    }
    public void MenuExitSelected()
    {
        // A UnityException thrown by Quit is caught and ignored.
        try {
            Application.Quit();
        } catch (UnityException) {}
    }
    public void MenuOptionsSelected()
    {
        screenOptions.Show();
    }
    public void GoPlay()
    {
        // Clears the run counters and save progress before the map loads, so a new game starts
        // from zero deaths and zero time.
        Globals.numDeath = 0;
        Globals.gameTimer = 0;
        DataManager.Instance.ResetData();
        SceneManager.LoadScene("SceneMap");
    }
}
