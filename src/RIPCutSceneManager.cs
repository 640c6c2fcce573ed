using UnityEngine;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;

/// <summary>
/// Runs one cut scene at a time for the levels: the input manager sends it Jump (proceed) and
/// Select (stop), and the HUD's skip note shows while a skippable one plays. A cut scene counts as
/// playing from PlayCutScene until StopCutScene, so its stop handler can still run after the
/// dialogue itself has ended (a level may keep animating before it stops the cut scene).
/// </summary>
public class RIPCutSceneManager : PersistentHumbleSingleton<RIPCutSceneManager> {

    private CutScene currentCutScene;
    private RIPCutSceneManager_CutSceneStop currentOnStop;

    /// <summary>
    /// True while a cut scene is played and not yet stopped. A cut scene destroyed with its scene
    /// no longer counts.
    /// </summary>
    public bool isPlaying {
        get { return currentCutScene != null; }
    }

    /// <summary>
    /// Starts the cut scene, replacing the one played before, and keeps the handler that Select
    /// calls when the cut scene is skippable.
    /// </summary>
    public void PlayCutScene(CutScene cutScene, RIPCutSceneManager_CutSceneStop onStop = null) {
        currentCutScene = cutScene;
        currentOnStop = onStop;

        cutScene.StartCutScene();

        SetControlNoteSkip(cutScene.isSkippable);
    }

    /// <summary>
    /// Ends the play: nothing is routed to the cut scene any more and the skip note hides.
    /// </summary>
    public void StopCutScene() {
        currentCutScene = null;
        currentOnStop = null;

        SetControlNoteSkip(false);
    }

    /// <summary>
    /// Jump: completes the typed line or shows the next one.
    /// </summary>
    public void CallProceedCutScene() {
        if (currentCutScene != null) {
            currentCutScene.Proceed();
        }
    }

    /// <summary>
    /// Select: for a skippable cut scene, calls its stop handler once (the level skips the scene
    /// and finishes what it started), or skips the cut scene itself when it has no handler.
    /// Returns true when it did either.
    /// </summary>
    public bool CallOnCutSceneStop() {
        if (currentCutScene == null || !currentCutScene.isSkippable) {
            return false;
        }

        CutScene cutScene = currentCutScene;
        RIPCutSceneManager_CutSceneStop onStop = currentOnStop;

        if (onStop != null) {
            // Cleared before the call, since the handler usually stops the cut scene itself.
            currentOnStop = null;
            onStop(cutScene);
            return true;
        }

        if (cutScene.isActive) {
            cutScene.Skip();
            return true;
        }

        return false;
    }

    private void SetControlNoteSkip(bool isShown) {
        RIPGUIManager.Instance.GUI.controlNoteSkip.SetActive(isShown);
    }
}
