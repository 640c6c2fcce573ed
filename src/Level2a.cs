/*
 * Adds level 2a's scripted parts to the base Level: a wake-up intro on a fresh start, two
 * dialogue-mark sensors, a reaper cutscene that records a memo and returns control, and a gate
 * sensor that loops a mystic ambience. Reset chooses between the intro and immediate movement
 * based on the current checkpoint.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;

public class Level2a : Level {

    [Header("Level 2a")]
    public AudioClip ambienceMystic;

    [Header("CutScene")]
    public CutScene cutSceneGrim;
    public GameObject grimReaper;


    public override void Awake() {
        base.Awake();
    }

    public override void Start() {
        base.Start();

        // Pausing is enabled for this level when it starts.
        GameManager.Instance.GetComponent<RIPGameManager>().canBePaused = true;

        if(isFirstTime) {
            isFirstTime = false;
            RIPGUIManager.Instance.screenGrowl.GrowlLevel(levelData, 0.2f);
        }
    }

    public override void Reset() {
        base.Reset();
        
        if(levelManager == null) {
            levelManager = LevelManager.Instance.GetComponent<RIPLevelManager>();
        }

        // At checkpoint index 0 or below the intro plays; from a later checkpoint, movement is
        // enabled at once.
        if(levelManager.currentCheckPointIndex <= 0) {
            StartCoroutine(StartAnimation());
        } else {
            GameManager.Instance.CanMove = true;
        }

        grimReaper.SetActive(false);
    }

    private IEnumerator StartAnimation() {
        camera.StartCinematicMode();

        // The player is looked up from GameManager when not yet set.
        if(player == null) {
            player = GameManager.Instance.Player.GetComponent<TimmyCharacter>();
        }

        player.DoRaiseAnimation();
        yield return new WaitForSeconds(1f);

        CharacterDialogue.Instance.Play("Those weird dreams again...", 2.5f);

        yield return new WaitForSeconds(2f);

        camera.StopCinematicMode();
    }

    public override void Update() {
        base.Update();
    }

    public void SensorDialogueHandTriggered() {
        CharacterDialogue.Instance.Play(CharacterDialogue.MARK_CONFUSED, 2.5f);
    }

    public void SensorDialogueHand2Triggered() {
        CharacterDialogue.Instance.Play(CharacterDialogue.MARK_EXCLAMATION, 2.5f);
    }


    public void SensorCutSceneGrimTriggered() {
		StartCoroutine(CutSceneGrimCo());
	}

	private IEnumerator CutSceneGrimCo() {
        GameManager.Instance.FreezeCharacter();

        // Waits until the frozen player is grounded before the scene starts.
        while(!player.controller.State.IsGrounded) {
            yield return new WaitForFixedUpdate();
        }

        camera.StartCinematicMode();
        camera.fixedLookAhead = new Vector3(2.5f, 0, 0);
        grimReaper.SetActive(true);
        // The reaper is placed 5 units right of the player, and the camera looks 2.5 units toward
        // it.
        grimReaper.transform.position = new Vector2(player.transform.position.x + 5f, grimReaper.transform.position.y);

        yield return new WaitForSeconds(1.5f);
        
        RIPCutSceneManager.Instance.PlayCutScene(cutSceneGrim);
		while(!cutSceneGrim.isCompleted) {
			yield return new WaitForFixedUpdate();
		}

        RIPCutSceneManager.Instance.StopCutScene();

        // The memo is recorded once the cutscene completes, before control is returned.
        levelManager.CollectMemo("level2a");

        camera.fixedLookAhead = Vector3.zero;
        grimReaper.SetActive(false);

        camera.StopCinematicMode();
        GameManager.Instance.CanMove = true;

        CharacterDialogue.Instance.Play(CharacterDialogue.MARK_SWT, 1.2f);
	}


    public void SensorGateTriggered() {
        // The ambience clip loops on this object from the gate onward.
        SoundManager.PlaySFXLoop(gameObject, ambienceMystic);
    }


}
