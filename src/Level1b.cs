/*
 * Runs a level stage in which the player sinks steadily while alive, with a full-screen block
 * faded out at start and faded back in at the finish before the loading scene is opened. Reset
 * replays a short line of dialogue and shows the control note for two seconds.
 */
using UnityEngine;
using System.Collections;
using MoreMountains.CorgiEngine;
using UnitySampleAssets.CrossPlatformInput;
using UnityEngine.SceneManagement;

public class Level1b : Level {
    #region Attribute
    [Header("Level 1b")]
    public GameObject block;
    /// <summary>
    /// Makes the finish sensor start the fade and scene load once, even if it fires again. It is
    /// never cleared in this class.
    /// </summary>
    private bool isNextLevelLoaded = false;

    public GameObject controlNote;
    #endregion

    #region Monobehaviour Callbacks
    public override void Start() {
        base.Start();
        block.SetActive(true);
        StartCoroutine(LoadScene());
        
        if (isFirstTime) {
            isFirstTime = false;
            RIPGUIManager.Instance.screenGrowl.GrowlLevel(levelData, 0.2f);
        }
    }

    public override void Reset() {
        base.Reset();
        if(CharacterDialogue.Instance) {
            CharacterDialogue.Instance.Play("Timbeeer!", 2f);
        }

        controlNote.SetActive(true);
        StartCoroutine(HideControlNote());
    }

    /// <summary>
    /// Hides the note two seconds after Reset showed it.
    /// </summary>
    IEnumerator HideControlNote() {
        yield return new WaitForSeconds(2f);
        controlNote.SetActive(false);
    }

    IEnumerator LoadScene() {
        iTween.FadeTo(block, 0f, 0.8f);
        yield return new WaitForSeconds(0.8f);
        block.SetActive(false);
    }

    void FixedUpdate() {
        Vector2 position = player.transform.position;

        if(!player.isKilled) {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the player sinks 0.8
            // units per second. With a 0.02 s step that is 0.016 units per call.
            position.y -= 0.8f * Time.deltaTime;
            player.transform.position = position;
        }
    }
    #endregion

    IEnumerator LoadNextLevel() {
        block.SetActive(true);
        iTween.FadeTo(block, 1f, 0.5f);
        yield return new WaitForSeconds(0.5f);

        // Stored before the loading scene is requested, so the value is already set when that
        // scene starts.
        Globals.nextSceneName = "SceneLevel1c";
        SceneManager.LoadSceneAsync("SceneLoading");
        yield return 0;
    }

    public void SensorFinishTriggered() {
       
        CharacterDialogue.Instance.Play("Not that bad...", 2f);
        SoundManager.PlaySFX("bgm_level1b_oya", false, 0f, float.MaxValue,
                               float.MaxValue, default(Vector3), null,
                                SoundDuckingSetting.DoNotDuck);
        if (!isNextLevelLoaded) {
            isNextLevelLoaded = true;
            StartCoroutine(LoadNextLevel());
        }
    }
}
