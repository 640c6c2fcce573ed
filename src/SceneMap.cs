using UnityEngine;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;

/// <summary>
/// The stage map: a selected stage opens the level select screen for that stage at its highest
/// reached level; a selected level starts it through the loading scene.
/// </summary>
public class SceneMap : MonoBehaviour {

    public List<SceneMapStage> stages = new List<SceneMapStage>();

    /// <summary>
    /// Seconds of the fade out of the map before the loading scene.
    /// </summary>
    public float gotoLevelDuration = 1f;

    /// <summary>
    /// Fills the level select screen with the stage's levels, placed on its highest reached one,
    /// and shows it, pausing the map.
    /// </summary>
    public void Stage_Selected(SceneMapStage stage) {
        DataManager dataManager = DataManager.Instance;
        int stageIndex = dataManager.stages.IndexOf(stage.stageData);

        RIPGUIManager.Instance.screenSelectLevel.SetStage(stageIndex, dataManager.GetStageMaxLevelIndex(stageIndex));
        RIPGameManager.InstanceRIP.Pause(RIPGameManager.PauseType.SelectLevel);
    }

    /// <summary>
    /// Starts the level: the run's place is set, a start from the stage's first level begins a
    /// new run (time and deaths zeroed), and the level's scene loads through the loading scene.
    /// </summary>
    public void ScreenSelectLevel_Level_Selected(int stageIndex, int levelIndex) {
        LevelData levelData = DataManager.Instance.stages[stageIndex].levels[levelIndex];

        Globals.currentStageIndex = stageIndex;
        Globals.currentLevelIndex = levelIndex;
        Globals.isStageStartedAtBeginning = levelIndex == 0;
        if (Globals.isStageStartedAtBeginning) {
            Globals.gameTimer = 0;
            Globals.numDeath = 0;
        }

        RIPLevelManager.InstanceRIP.GotoLevel(levelData.sceneName, gotoLevelDuration, false);
    }
}
