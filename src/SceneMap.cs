using UnityEngine;
using UnityEngine.SceneManagement;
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

    // Set once a level is chosen, so the map's stages no longer open the screen while it fades.
    private bool isLevelSelected;

    private void OnEnable() {
        foreach (SceneMapStage stage in stages) {
            if (stage) {
                stage.Selected += Stage_Selected;
            }
        }
    }

    private void OnDisable() {
        foreach (SceneMapStage stage in stages) {
            if (stage) {
                stage.Selected -= Stage_Selected;
            }
        }
    }

    /// <summary>
    /// Fills the level select screen with the stage's levels, placed on its highest reached one,
    /// and shows it, pausing the map.
    /// </summary>
    public void Stage_Selected(SceneMapStage stage) {
        if (isLevelSelected || stage == null || PersistentSingleton<GameManager>.Instance.Paused) {
            return;
        }

        DataManager dataManager = PersistentSingleton<DataManager>.Instance;
        int stageIndex = dataManager.stages.IndexOf(stage.stageData);
        if (stageIndex < 0) {
            // A stage without its data asset is matched by its place on the map.
            stageIndex = stages.IndexOf(stage);
        }
        if (stageIndex < 0 || stageIndex >= dataManager.stages.Count) {
            return;
        }

        RIPGUIManager.Instance.screenSelectLevel.SetStage(stageIndex, dataManager.GetStageMaxLevelIndex(stageIndex));
        RIPGameManager.InstanceRIP.Pause(RIPGameManager.PauseType.SelectLevel);
        SoundManager.PlaySFX("sfx_ui_in");
    }

    /// <summary>
    /// Starts the level: the run's place is set, a start from the stage's first level begins a
    /// new run (time and deaths zeroed), and the level's scene loads through the loading scene.
    /// </summary>
    public void ScreenSelectLevel_Level_Selected(int stageIndex, int levelIndex) {
        if (isLevelSelected) {
            return;
        }

        LevelData levelData = PersistentSingleton<DataManager>.Instance.stages[stageIndex].levels[levelIndex];
        isLevelSelected = true;

        Globals.currentStageIndex = stageIndex;
        Globals.currentLevelIndex = levelIndex;
        Globals.isStageStartedAtBeginning = levelIndex == 0;
        if (Globals.isStageStartedAtBeginning) {
            Globals.gameTimer = 0;
            Globals.numDeath = 0;
        }

        RIPLevelManager levelManager = LevelManager.Instance != null ? LevelManager.Instance.GetComponent<RIPLevelManager>() : null;
        if (levelManager != null) {
            levelManager.GotoLevel(levelData.sceneName, gotoLevelDuration, false);
        } else {
            // Without the map's level manager the loading scene is opened at once.
            Globals.nextSceneName = levelData.sceneName;
            SceneManager.LoadScene("SceneLoading");
        }
    }
}
