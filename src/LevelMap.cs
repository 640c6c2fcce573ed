/*
 * Map level. On Start it turns off pausing, allows data viewing and level selection, flags input
 * as map input and enters cinematic mode. Reset pins the camera zoom at 7.02 and, if a dialogue
 * instance exists, shows a prompt line.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;

/// <summary>
/// LevelMap.
/// </summary>
public class LevelMap : Level {
    #region Fields

    #endregion

    #region Properties

    #endregion

    #region Events

    #endregion

    #region MonoBehaviour_Functions

    public override void Awake() {
        base.Awake();
    }
    public override void Start() {
        base.Start();
        RIPGameManager.InstanceRIP.canBePaused = false;
        RIPGameManager.InstanceRIP.canViewData = true;
        RIPGameManager.InstanceRIP.canSelectLevel = true;
        RIPInputManager.Instance.isMap = true;
        RIPGUIManager.Instance.GUI.StartCinematicMode(true);
    }

    public override void Reset() {
        base.Reset();
        this.camera.ZoomSpeed = 0;
        this.camera.MaximumZoom = this.camera.MinimumZoom = 7.02f;
        // Skipped when no dialogue instance exists, so the reset still completes.
        if (CharacterDialogue.Instance) {
            CharacterDialogue.Instance.Play("Where should I go?", 1.5f);
        }
        RIPGUIManager.Instance.GUI.StartCinematicMode(true);
    }

    public override void Update() {
        base.Update();
    }

    #endregion

    #region Functions

    #endregion
}
