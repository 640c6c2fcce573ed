/*
 * Drives a level with two moving worm obstacles and a glider. Each frame, Update shows each worm's
 * ground piece only while that worm's head-to-tail span crosses the ground's height. The worms'
 * Triggered events start coroutines that shake the camera; the upper worm's coroutine also plays a
 * speechless mark after a second. Sensor callbacks either widen the level bounds or wait for the
 * player to land before enabling the glider, and Reset stops these coroutines.
 */
using UnityEngine;
using System.Collections;
using MoreMountains.CorgiEngine;

public class Level2b : Level {

	[Header("Level 2b")]
	public MovingObstacle wormUp;
	public MovingObstacle wormDown;
	public GameObject wormDownHead;
	public GameObject wormDownTail;
	public GameObject wormDownGround;
	public GameObject wormUpHead;
	public GameObject wormUpTail;
	public GameObject wormUpGround;
	public LevelLimits levelBound0;
	public LevelLimits levelBound1;
	public RIPPathFollow glider;

	[Header("Ambiences")]
	public AudioClip ambience;
	public AudioClip ambienceWider;

	public override void Awake() {
		base.Awake();
	}

	public override void Start() {
		base.Start();

		// Equal minimum and maximum zoom pin the camera at 5.4 for this level.
		this.camera.MaximumZoom = 5.4f;
		this.camera.MinimumZoom = 5.4f;

		GameManager.Instance.GetComponent<RIPGameManager>().canBePaused = true;

		// The level growl shows only while the flag is still set, and it is cleared before the
		// growl plays.
		if (isFirstTime) {
			isFirstTime = false;
			RIPGUIManager.Instance.screenGrowl.GrowlLevel(this.levelData, 0.2f);
		}
	}

	/// <summary>
	/// Handlers are added here and removed in OnDisable, so re-enabling the level does not stack
	/// duplicate subscriptions.
	/// </summary>
	void OnEnable() {
		this.wormUp.Triggered += this.WormUp_Triggered;
		this.wormDown.Triggered += this.WormDown_Triggered;
	}

	void OnDisable() {
		this.wormUp.Triggered -= this.WormUp_Triggered;
		this.wormDown.Triggered -= this.WormDown_Triggered;
	}

	public override void Reset() {
		base.Reset();

		// Stops any pending shake, dialogue or glider wait so it cannot fire after the level has
		// been reset.
		this.StopAllCoroutines();

		// Setup
		if (this.levelManager == null) {
			this.levelManager = LevelManager.Instance.GetComponent<RIPLevelManager>();
		}

		if (levelManager.currentCheckPointIndex <= 0 && CharacterDialogue.Instance != null) {
			
		}

		// Glider
		glider.Reset();
	}

	public override void Update() {
		base.Update();

		if(wormUpHead.activeInHierarchy) {
			// Check if worm is in region
			if(wormUpHead.transform.position.y > wormUpGround.transform.position.y - 0.80f 
				&& wormUpTail.transform.position.y < wormUpGround.transform.position.y + 0.80f) {
				// Within region
				if(!wormUpGround.activeSelf) {
					wormUpGround.SetActive(true);
				}
			} else {
				// Outside region
				if(wormUpGround.activeSelf) {
					wormUpGround.SetActive(false);
				}
			}
		} else if(wormUpGround.activeSelf) {
			wormUpGround.SetActive(false);
		}

		if(wormDownHead.activeInHierarchy) {
			// Check if worm is in region
			if(wormDownHead.transform.position.y < wormDownGround.transform.position.y + 0.8f 
				&& wormDownTail.transform.position.y > wormDownGround.transform.position.y - 0.8f) {
				// Within region
				if(!wormDownGround.activeSelf) {
					wormDownGround.SetActive(true);
				}
			} else {
				// Outside region
				if(wormDownGround.activeSelf) {
					wormDownGround.SetActive(false);
				}
			}
		} else if(wormDownGround.activeSelf) {
			wormDownGround.SetActive(false);
		}
	}

	private void WormUp_Triggered(Obstacle obstacle) {
		StartCoroutine(WormUp_TriggeredCo());
	}

	private void WormDown_Triggered(Obstacle obstacle) {
		StartCoroutine(WormDown_TriggeredCo());
	}

	private IEnumerator WormUp_TriggeredCo() {
		camera.Shake(new Vector3(0.05f, 3.4f, 1f));

		yield return new WaitForSeconds(1f);

		CharacterDialogue.Instance.Play(CharacterDialogue.MARK_SPEECHLESS, 3);
		
		yield break;
	}

	private IEnumerator WormDown_TriggeredCo() {
		camera.Shake(new Vector3(0.05f, 1.8f, 1f));
		
		yield return null;
	}

	public void SensorBoundTriggered() {
		levelManager.ChangeLevelBounds(levelBound1);
		
		// Switches the ambience to the wider scene's sound along with the larger bounds.
		SoundManager.PlayConnection("SceneLevel2bWider", false, 0);
	}

	public void GliderTriggered() {
		StartCoroutine(GliderCo());
	}

	private IEnumerator GliderCo() {
		// The glider is enabled only after the player lands, checked once per physics step.
		while (!player.controller.State.IsGrounded) {
			yield return new WaitForFixedUpdate();
		}

		glider.isEnabled = true;

		yield return null;
	}
}
