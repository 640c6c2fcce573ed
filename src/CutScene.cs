using UnityEngine;
using MoreMountains.CorgiEngine;
using UnitySampleAssets.CrossPlatformInput;

/// <summary>
/// A cut scene: plays its dialogue from the first line and completes when the dialogue does, read
/// to its end or skipped. Played through RIPCutSceneManager, the input manager routes Jump and
/// Select to it; started on its own (as the lift scene does), it reads Jump and Select itself.
/// </summary>
public class CutScene : MonoBehaviour {

    public event CutSceneCompleteEvent onComplete;

    /// <summary>
    /// The lines to play. Its object must be active when the scene loads, since the dialogue hides
    /// itself in its own Start.
    /// </summary>
    public Dialogue dialogue;

    /// <summary>
    /// True from StartCutScene until the dialogue completes.
    /// </summary>
    public bool isActive { get; private set; }

    /// <summary>
    /// False from StartCutScene until the dialogue completes, then true.
    /// </summary>
    public bool isCompleted { get; private set; }

    /// <summary>
    /// Follows the dialogue, since only a skippable dialogue can be skipped.
    /// </summary>
    public bool isSkippable {
        get { return dialogue.isSkippable; }
    }

    /// <summary>
    /// Starts, or restarts, the dialogue at its first line.
    /// </summary>
    public void StartCutScene() {
        isActive = true;
        isCompleted = false;

        // Removed first so that a replayed cut scene is never told twice.
        dialogue.onDialogueComplete -= Dialogue_OnDialogueComplete;
        dialogue.onDialogueComplete += Dialogue_OnDialogueComplete;
        dialogue.Play(0);
    }

    /// <summary>
    /// Completes the line being typed, or shows the next one, or completes after the last one.
    /// Does nothing once the cut scene is over.
    /// </summary>
    public void Proceed() {
        if (isActive) {
            dialogue.Proceed();
        }
    }

    /// <summary>
    /// Ends the dialogue at once when it is skippable; the cut scene completes with it.
    /// </summary>
    public void Skip() {
        if (isActive && isSkippable) {
            dialogue.Skip();
        }
    }

    private void Update() {
        if (!isActive) {
            return;
        }

        // While the manager plays a cut scene the input manager routes the buttons, so they are
        // read here only for a cut scene started on its own.
        RIPCutSceneManager manager = FindObjectOfType<RIPCutSceneManager>();
        if (manager != null && manager.isPlaying) {
            return;
        }

        if (CrossPlatformInputManager.GetButtonDown("Jump")) {
            Proceed();
            SoundManager.PlaySFX("sfx_ui_click_1");
        } else if (CrossPlatformInputManager.GetButtonDown("Select") && isSkippable) {
            Skip();
            SoundManager.PlaySFX("sfx_ui_in");
        }
    }

    private void Dialogue_OnDialogueComplete() {
        dialogue.onDialogueComplete -= Dialogue_OnDialogueComplete;
        Complete();
    }

    private void Complete() {
        isActive = false;
        isCompleted = true;
        if (onComplete != null) {
            onComplete();
        }
    }
}
