/*
 * Sets up game state when a level starts, records which stage and level are current, and resets
 * camera and footstep settings on start and on every checkpoint respawn. Awake finds the camera,
 * and Start then gets the managers and player before calling Reset, which uses both. FinishLevel
 * freezes the character and marks the level data as beaten.
 */
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using MoreMountains.CorgiEngine;

public class Level : MonoBehaviour, IPlayerRespawnListener {

	public LevelData levelData;
	protected StageData stageData;

	[HideInInspector]
	public bool isFirstTime = true;

	public FootStep footStepDefault;
	protected RIPCameraController camera;

	protected RIPLevelManager levelManager;
	protected TimmyCharacter player;

	bool isChangingScene;

	public virtual void Awake()
	{
	    camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<RIPCameraController>();
	}

	public virtual void Start () 
	{
	    levelManager = LevelManager.Instance.GetComponent<RIPLevelManager>();
	    player = GameManager.Instance.Player.GetComponent<TimmyCharacter>();
	    GameManager.Instance.CanMove = true;
	    RIPGameManager.InstanceRIP.canBePaused = true;
        RIPGameManager.InstanceRIP.canViewData = true;
	    RIPGameManager.InstanceRIP.canSelectLevel = false;
        RIPInputManager.Instance.isMap = false;

        stageData = DataManager.Instance.GetStage(levelData);
        // When no stage contains this level data, the current stage and level indices keep their
        // previous values.
        if(stageData != null)
        {
		    Globals.currentStageIndex = DataManager.Instance.stages.IndexOf(stageData);
		    Globals.currentLevelIndex = stageData.levels.IndexOf(levelData);
        }

	    SoundManager.PlaySFX("sfx_level_in");
		Globals.levelTimer = 0;

	    Reset();
	}

	public virtual void Reset()
	{
       camera.StopCinematicMode();
	   // With no player found, Reset only stops cinematic mode on the camera.
	   if(player)
	   {
		   player.footStepDefault = footStepDefault;
		   player.footStep = player.footStepDefault;
	   }
	}

	public virtual void FinishLevel()
	{
        RIPGameManager.InstanceRIP.FreezeCharacter();
		levelData.isBeaten = true;
	}
	
	public virtual void Update ()
	{
	}

	public virtual void onPlayerRespawnInThisCheckpoint(CheckPoint checkpoint, CharacterBehavior player)
	{
		// Each respawn restores the default footstep, undoing any footstep change made before
		// death.
		Reset();
	}
}
