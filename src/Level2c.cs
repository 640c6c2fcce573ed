/*
 * Runs a level with two pairs of grinders, a one-shot trap and two cutscenes. When grinder b of a
 * pair fires, its partner a is deactivated; Reset reactivates both a grinders and rearms the trap.
 * The old-man sensor plays two chained cutscenes in a coroutine. The first cutscene's stop
 * callback can cut that coroutine short, and both paths end in the same camera and movement
 * cleanup. The Grim sensor plays its cutscene once and collects the level's memo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InControl;
using MoreMountains.CorgiEngine;

public class Level2c : Level {

	[Header("Level 2c")]
	public MovingObstacle grind0a;
	public MovingObstacle grind0b;
	public MovingObstacle grind1a;
	public MovingObstacle grind1b;
	public GameObject trap;

	[Header("Cutscenes")]
	public CutScene cutSceneOldMan;
	public CutScene cutSceneOldMan2;
	public CutScene cutSceneGrim;
	public GameObject grimReaper;
	public GameObject oldManMummy;
	public Animator oldManMummyAnimator;

	/// <summary>
	/// Cleared on the first Grim sensor hit and not restored by Reset, so the Grim cutscene plays
	/// at most once per level instance.
	/// </summary>
	public bool isFirstCutSceneGrim = true;
	private ObstacleProperties trapProps = new ObstacleProperties();

	public override void Awake() {
		base.Awake();

		// Looked up at Awake because Reset and both old-man paths set its isOpen flag.
		oldManMummyAnimator = oldManMummy.GetComponentInChildren<Animator>();
	}

	void OnEnable() {
		grind1b.Triggered += this.Grind1b_Triggered;
		grind0b.Triggered += this.Grind0b_Triggered;
	}
	
	void OnDisable() {
		grind1b.Triggered -= this.Grind1b_Triggered;
		grind0b.Triggered -= this.Grind0b_Triggered;
	}

	public override void Start() {
		base.Start();

		this.camera.MaximumZoom = 5.4f;
		this.camera.MinimumZoom = 5.4f;

		if (isFirstTime) {
			isFirstTime = false;
			RIPGUIManager.Instance.screenGrowl.GrowlLevel(this.levelData, 0.2f);
		}

		grimReaper.SetActive(false);
	}

	public override void Reset() {
		base.Reset();

		grind0a.gameObject.SetActive(true);
		grind1a.gameObject.SetActive(true);

		trap.SetActive(false);
		trapProps.isTriggered = false;

		try {
			if (this.levelManager == null) {
				this.levelManager = LevelManager.Instance.GetComponent<RIPLevelManager>();
			}
		} catch(UnityException) {
			
		}

		// A positive x scale gives the mummy its default facing; the old-man cutscene flips it to
		// -0.8.
		oldManMummy.transform.localScale = new Vector2(0.8f, 0.8f);
		oldManMummyAnimator.SetBool("isOpen", false);

	}

	public override void Update() {
		base.Update();
	}

	private void Grind1b_Triggered(Obstacle obstacle) {
		grind1a.gameObject.SetActive(false);
	}

	private void Grind0b_Triggered(Obstacle obstacle) {
		grind0a.gameObject.SetActive(false);
	}

	public void SensorTrap_Triggered() {
		// The flag makes the trap one-shot until Reset clears it.
		if (trapProps.isTriggered)
			return;

		trapProps.isTriggered = true;

		trap.SetActive(true);
	}

	public void SensorCutSceneOldManTriggered() {
		// Started by name because OnCutSceneOldManStop stops it with the string overload of
		// StopCoroutine, which only affects coroutines started by name.
		this.StartCoroutine("CutSceneOldManCo");
	}

	/// <summary>
	/// Skips the first cutscene if it is still running and opens the mummy. Stopping the coroutine
	/// means the second cutscene is not played before the shared cleanup runs.
	/// </summary>
	private void OnCutSceneOldManStop(CutScene cutScene) {
		if (cutScene.isActive) {
			cutScene.Skip();
		}

		oldManMummyAnimator.SetBool("isOpen", true);

		this.StopCoroutine("CutSceneOldManCo");
		CutSceneOldManComplete();
	}

	private IEnumerator CutSceneOldManCo() {
		GameManager.Instance.FreezeCharacter();

		while (!player.controller.State.IsGrounded) {
			yield return new WaitForFixedUpdate();
		}

		camera.fixedLookAhead = new Vector3(-6, 0, 0);

		CharacterDialogue.Instance.Play(CharacterDialogue.MARK_EXCLAMATION, 1.1f);
		camera.StartCinematicMode();

		oldManMummy.transform.localScale = new Vector2(-0.8f, 0.8f);
		player.FaceLeft();

		RIPCutSceneManager.Instance.PlayCutScene(cutSceneOldMan, OnCutSceneOldManStop);

		while (!cutSceneOldMan.isCompleted) {
			yield return new WaitForFixedUpdate();
		}

		oldManMummyAnimator.SetBool("isOpen", true);
		// With the mummy open, the coroutine waits 3.2 seconds before the second cutscene.
		yield return new WaitForSeconds(3.2f);

		RIPCutSceneManager.Instance.PlayCutScene(cutSceneOldMan2);

		while (!cutSceneOldMan2.isCompleted) {
			yield return new WaitForFixedUpdate();
		}

		CutSceneOldManComplete();
	}

	private void CutSceneOldManComplete() {
		RIPCutSceneManager.Instance.StopCutScene();
		camera.fixedLookAhead = Vector3.zero;
		camera.StopCinematicMode();
		GameManager.Instance.CanMove = true;
	}

	public void SensorCutSceneGrimTriggered() {
		if (isFirstCutSceneGrim) {
			isFirstCutSceneGrim = false;
			StartCoroutine(CutSceneGrimCo());
		}
	}

	private IEnumerator CutSceneGrimCo() {
		GameManager.Instance.FreezeCharacter();

		while (!player.controller.State.IsGrounded) {
			yield return new WaitForFixedUpdate();
		}

		camera.StartCinematicMode();
		camera.fixedLookAhead = new Vector3(2.5f, 0f, 0f);

		grimReaper.SetActive(true);
		// Grim keeps its own height and is placed 5 units right of the player; for example, a
		// player at x 12 puts Grim at x 17.
		grimReaper.transform.position = new Vector2(player.transform.position.x + 5f, grimReaper.transform.position.y);

		yield return new WaitForSeconds(1.5f);
		RIPCutSceneManager.Instance.PlayCutScene(cutSceneGrim);

		while (!cutSceneGrim.isCompleted) {
			yield return new WaitForFixedUpdate();
		}
		
		RIPCutSceneManager.Instance.StopCutScene();
		CharacterDialogue.Instance.Play(CharacterDialogue.MARK_SPEECHLESS, 1.3f);

		levelManager.CollectMemo("level2c");

		camera.fixedLookAhead = Vector3.zero;
		grimReaper.SetActive(false);
		camera.StopCinematicMode();
		GameManager.Instance.CanMove = true;
	}

}
