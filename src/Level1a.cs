/*
 * Scripts the events of level 1a on top of Level. Sensor callbacks start coroutines for a
 * double-jump unlock, a lift scene and the helicopter finish. Each coroutine freezes the
 * character, waits for it to land, puts the camera in cinematic mode and plays a cutscene through
 * RIPCutSceneManager, polling isCompleted. It then restores the camera and movement.
 * ObstacleProperties.isTriggered flags make the lift and helicopter sensors fire once until Reset
 * clears them. The player's jump count doubles as the marker that the double jump has been
 * granted.
 */
using UnityEngine;
using System.Collections;

using MoreMountains.CorgiEngine;

public class Level1a : Level {

    [Header("Level 1a")]
    public GameObject helicopter;

    public string SFXEarthquake;
	

    private AudioSource audioSource;

    [Header("Cutscenes")]
    public LiftZombie liftZombro;
    public CutScene cutSceneDoubleJump;
    public CutScene cutSceneDoubleJump2;
	public CutScene cutSceneZombro;

    public GameObject grimReaper;

	/// <summary>
	/// Holds the helicopter's start position, captured in Awake, so Reset can put the helicopter
	/// back.
	/// </summary>
	private ObstacleProperties helicopterProps = new ObstacleProperties();

    private ObstacleProperties liftProps = new ObstacleProperties();
    private ObstacleProperties liftConfusedProps = new ObstacleProperties();

	override public void Awake()
	{
		base.Awake();

        helicopterProps.initialPosition = helicopter.transform.position;
    }

    override public void Start()
    {
		base.Start();

        PersistentSingleton<CharacterDialogue>.Instance.Play("Game on!", 2.0f);

        GameManager.Instance.GetComponent<RIPGameManager>().canBePaused = true;

        // The growl and the first memo happen only on the first Start; Level's isFirstTime is
        // cleared here.
        if (isFirstTime)
        {
            isFirstTime = false;

            RIPGUIManager.Instance.screenGrowl.GrowlLevel(levelData, 0.2f);

            levelManager.CollectMemo("level1a1");
        }

        // The level starts with a single jump; SensorCutSceneDoubleJumpTriggered treats a count of
        // 1 as "double jump not yet granted".
        player.BehaviorParameters.NumberOfJumps = 1;
    }

    override public void Reset()
	{
		base.Reset();

        helicopterProps.isTriggered = false;
        helicopter.transform.position = helicopterProps.initialPosition;
        helicopter.gameObject.SetActive(false);
        // StopCoroutine with a name only stops coroutines started with the same string overload,
        // which is how Helicopter_Action is started.
        StopCoroutine("Helicopter_Action");

        liftProps.isTriggered = false;
        liftConfusedProps.isTriggered = false;

        grimReaper.SetActive(false);
    }

    override public void Update()
    {
        base.Update();


    }



    public void SensorCutSceneDoubleJumpTriggered()
    {
        // CutSceneDoubleJumpComplete raises NumberOfJumps to 2, so later triggers of this sensor
        // do nothing.
        if (player.BehaviorParameters.NumberOfJumps == 1) // we only play the cutscene just for the first time
        {
            StartCoroutine("CutSceneDoubleJumpCo");
        }
    }


    /// <summary>
    /// Passed to PlayCutScene for both double-jump cutscenes. It skips the active cutscene and
    /// stops both name-started coroutines, then runs the completion step directly, so a stopped
    /// sequence still grants the double jump.
    /// </summary>
    void OnCutSceneDoubleJumpStop(CutScene cutScene)
    {
        if (cutScene.isActive)
        {
            cutScene.Skip();
        }
		

        StopCoroutine("CutSceneDoubleJumpCo");
		StopCoroutine("CutSceneDoubleJump2Co");

        player.StopPowerUp();

        CutSceneDoubleJumpComplete();
		
    }

    IEnumerator CutSceneDoubleJumpCo()
    {
        GameManager.Instance.FreezeCharacter();

        // Polls once per fixed step until the player lands, and only then starts the camera and
        // the cutscene.
        while (!player.controller.State.IsGrounded)
        {
            yield return new WaitForFixedUpdate();
        }

        camera.StartCinematicMode();
        camera.fixedLookAhead = new Vector3(2.5f, 0f, 0f);

        grimReaper.SetActive(true);
        // Places the reaper 5 units to the right of the player and keeps its own y.
        grimReaper.transform.position = new Vector2(player.transform.position.x + 5f, grimReaper.transform.position.y);

        yield return new WaitForSeconds(1.5f);

        RIPCutSceneManager.Instance.PlayCutScene(cutSceneDoubleJump, OnCutSceneDoubleJumpStop);



        while (!cutSceneDoubleJump.isCompleted)
        {
            yield return new WaitForFixedUpdate();
        }

		player.DoPowerup(TimmyPowerup_Complete);

        SoundManager.PlaySFX("sfx_checkpoint");

        yield return new WaitForSeconds(3f);

		// Started by name so OnCutSceneDoubleJumpStop can stop this second part too.
		StartCoroutine("CutSceneDoubleJump2Co");


    }

    public void TimmyPowerup_Complete()
    {

    }


	IEnumerator CutSceneDoubleJump2Co()
	{
		GameManager.Instance.FreezeCharacter();

		yield return new WaitForSeconds(0.3f);

		RIPCutSceneManager.Instance.PlayCutScene(cutSceneDoubleJump2, OnCutSceneDoubleJumpStop);

		while (!cutSceneDoubleJump2.isCompleted)
		{
			yield return new WaitForFixedUpdate();
		}

		CutSceneDoubleJumpComplete();
	}

    /// <summary>
    /// Final step of the double-jump sequence, reached either from CutSceneDoubleJump2Co or from
    /// the stop callback. It resets the look-ahead, hides the reaper and grants the double jump.
    /// </summary>
    private void CutSceneDoubleJumpComplete()
    {
        camera.fixedLookAhead = Vector3.zero;
        grimReaper.SetActive(false);

        player.BehaviorParameters.NumberOfJumps = 2;
        // NumberOfJumpsLeft is set alongside the maximum so both jumps are usable right away, not
        // only after the next landing.
        player.BehaviorState.NumberOfJumpsLeft = 2;
        DataManager.Instance.UnlockTalent("doublejump");

        camera.StopCinematicMode();

        GameManager.Instance.CanMove = true;

        RIPCutSceneManager.Instance.StopCutScene();

        levelManager.CollectMemo("level1a2");

        PersistentSingleton<CharacterDialogue>.Instance.Play("This day keeps getting weirder -", 2.5f);



    }
    
    public void SensorLiftTriggered()
    {
        if (!liftProps.isTriggered)
        { 
            liftProps.isTriggered = true;

			// Shifts the camera 7 units ahead; SensorLiftExitTriggered sets it back to zero.
			camera.fixedLookAhead = new Vector3(7f, 0f, 0f);

            SoundManager.PlaySFX("sfx_lift_ding");


        }
    }

    public void SensorLiftConfusedTriggered()
    {
        if (!liftConfusedProps.isTriggered)
        {
            liftConfusedProps.isTriggered = true;
        }
    }

    public void SensorLiftExitTriggered()
    {
        camera.fixedLookAhead = Vector3.zero;
    }

    /// <summary>
    /// This sensor has no isTriggered flag, so every call starts another CutSceneZombroCo.
    /// </summary>
    public void SensorZombroTriggered()
    {
        StartCoroutine(CutSceneZombroCo());
    }


    IEnumerator CutSceneZombroCo()
    {

        GameManager.Instance.FreezeCharacter();

        while (!player.controller.State.IsGrounded)
        {
            yield return new WaitForFixedUpdate();
        }

        camera.fixedLookAhead = new Vector3(-6f, 0f, 0f);
        PersistentSingleton<CharacterDialogue>.Instance.Play(CharacterDialogue.MARK_EXCLAMATION, 1.1f);
        camera.StartCinematicMode();
        // The lift is switched to manual before opening and is closed explicitly once the cutscene
        // completes.
        liftZombro.isAutomatic = false;
        liftZombro.Open();

        SoundManager.PlaySFX("sfx_lift_ding");

        yield return new WaitForSeconds(0.8f);

        player.FaceLeft();

        // No stop callback is passed here, so the sequence ends only when cutSceneZombro reports
        // isCompleted.
        RIPCutSceneManager.Instance.PlayCutScene(cutSceneZombro);

        while (!cutSceneZombro.isCompleted)
        {
            yield return new WaitForFixedUpdate();
        }



        RIPCutSceneManager.Instance.StopCutScene();


        liftZombro.Close();

        camera.fixedLookAhead = Vector3.zero;
        
		camera.StopCinematicMode();
        

		GameManager.Instance.CanMove = true;

        PersistentSingleton<CharacterDialogue>.Instance.Play(CharacterDialogue.MARK_SWT, 1.2f);
    }

    public void SensorHelicopterTriggered()
    {
        if (!helicopterProps.isTriggered)
        {
            helicopterProps.isTriggered = true;

            SoundManager.PlaySFX("sfx_helicopter_crash");

            camera.fixedLookAhead = new Vector3(0.1f, 0f, 0f);

            // Started by name so Reset can stop it with StopCoroutine("Helicopter_Action").
            StartCoroutine("Helicopter_Action");
        }
    }

    /// <summary>
    /// Helicopter ending: it freezes the player and starts cinematic mode, then waits for landing.
    /// It hides the player and shakes the camera. The helicopter shows 0.8 s later, and 2 s after
    /// that the level finishes and moves to SceneLevel1b.
    /// </summary>
    IEnumerator Helicopter_Action()
    {
        GameManager.Instance.FreezeCharacter();


        camera.StartCinematicMode();

        while (!player.controller.State.IsGrounded)
        {
            yield return new WaitForFixedUpdate();
        }

        player.Hide();
        player.DoTurnBackAnimation();

        PersistentSingleton<CharacterDialogue>.Instance.Play(CharacterDialogue.MARK_EXCLAMATION, 1.5f);

        camera.Shake(new Vector3(0.1f, 2.3f, 1f));

        yield return new WaitForSeconds(0.8f);

        helicopter.SetActive(true);

        yield return new WaitForSeconds(2f);

        SoundManager.PlaySFX("sfx_finish_level");

        FinishLevel();



        LevelManager.Instance.GetComponent<RIPLevelManager>().GotoLevel("SceneLevel1b", 2f);

        yield return 0;
	}

}
