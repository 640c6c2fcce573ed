using UnityEngine;
using System.Collections;
using MoreMountains.CorgiEngine;

/// <summary>
/// The player. Dies and respawns through the kit; leaves footstep effects of the ground it walks
/// on; plays the story animations (raise, turn back, power-up, celebration, warp).
/// </summary>
public class TimmyCharacter : CharacterBehavior {

	[Header("Timmy")]
	public GameObject HeadPosition;				// where the flying head starts on death
	public ParticleSystem checkpointEffect;		// played when a new checkpoint is reached

	[Header("Animations")]
	public float powerUpDuration = 2f;
	public float celebrationDuration = 2f;
	public float warpedDuration = 1.5f;

	[Header("Footsteps")]
	public float footStepInterval = 0.3f;		// seconds between two steps while walking

	[HideInInspector]
	public FootStep footStep;					// the ground walked on now
	[HideInInspector]
	public FootStep footStepDefault;			// the level's ground, restored when leaving a surface

	[HideInInspector]
	public ObstacleData lastDeathBy;

	public bool isKilled { get { return _isKilled; } }

	public CorgiController controller { get { return _controller; } }

	private bool _isKilled;
	private bool isMuted;
	private float footStepTimer;

	private Animator animator;
	private TimmyPowerUp_Complete powerUpCallback;

	protected override void Awake() {
		base.Awake();
		animator = GetComponentInChildren<Animator>();
	}

	protected override void Update() {
		base.Update();

		// Walking on the ground leaves a step every footStepInterval seconds.
		bool isWalking = !BehaviorState.IsDead && controller.State.IsGrounded && Mathf.Abs(BehaviorState.HorizontalMove) > 0.1f;
		if (!isWalking) {
			footStepTimer = 0f;
			return;
		}

		footStepTimer -= Time.deltaTime;
		if (footStepTimer <= 0f) {
			footStepTimer = footStepInterval;
			Step();
		}
	}

	/// <summary>
	/// Spawns the current ground's effect at the feet; plain ground (no footstep or no effect) and a
	/// muted player leave none.
	/// </summary>
	private void Step() {
		if (isMuted || footStep == null || footStep.effectPrefab == null)
			return;

		footStep.effectPrefab.Spawn(transform.position);
	}

	public override void Kill() {
		base.Kill();
		_isKilled = true;
		StopPowerUp();
		// The remains shown by the level manager take the body's place.
		SetVisible(false);
	}

	public override void RespawnAt(Transform spawnPoint) {
		base.RespawnAt(spawnPoint);
		_isKilled = false;
		enabled = true;
		SetVisible(true);
	}

	/// <summary>
	/// Stops all control: the input is dropped and ignored from now on.
	/// </summary>
	public void Disable() {
		SetHorizontalMove(0f);
		SetVerticalMove(0f);
		RunStop();
		JumpStop();
		enabled = false;
	}

	public void FaceLeft() {
		if (_isFacingRight)
			Flip();
	}

	public void FaceRight() {
		if (!_isFacingRight)
			Flip();
	}

	public void Hide() {
		SetVisible(false);
	}

	/// <summary>
	/// Silences the steps: no more footstep effects.
	/// </summary>
	public void Mute() {
		isMuted = true;
	}

	public void DoRaiseAnimation() {
		SetTrigger("Raise");
	}

	public void DoTurnBackAnimation() {
		SetTrigger("TurnBack");
	}

	/// <summary>
	/// Plays the power-up; the callback runs when it ends, unless StopPowerUp comes first.
	/// </summary>
	public void DoPowerup(TimmyPowerUp_Complete callback) {
		StopCoroutine("PowerUpCo");
		powerUpCallback = callback;
		if (animator)
			animator.SetBool("PowerUp", true);
		StartCoroutine("PowerUpCo");
	}

	IEnumerator PowerUpCo() {
		yield return new WaitForSeconds(powerUpDuration);

		TimmyPowerUp_Complete callback = powerUpCallback;
		powerUpCallback = null;
		if (animator)
			animator.SetBool("PowerUp", false);
		if (callback != null)
			callback();
	}

	public void StopPowerUp() {
		StopCoroutine("PowerUpCo");
		powerUpCallback = null;
		if (animator)
			animator.SetBool("PowerUp", false);
	}

	/// <summary>
	/// Plays the celebration; the callback runs when it ends.
	/// </summary>
	public void DoCelebration(TimmyCelebrate_Complete callback) {
		SetTrigger("Celebrate");
		StartCoroutine(CelebrationCo(callback));
	}

	IEnumerator CelebrationCo(TimmyCelebrate_Complete callback) {
		yield return new WaitForSeconds(celebrationDuration);

		if (callback != null)
			callback();
	}

	/// <summary>
	/// Plays the warp into the portal and returns its length in seconds.
	/// </summary>
	public float DoWarpedAnimation() {
		SetTrigger("Warped");
		return warpedDuration;
	}

	private void SetTrigger(string name) {
		if (animator)
			animator.SetTrigger(name);
	}

	private void SetVisible(bool isVisible) {
		foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>()) {
			spriteRenderer.enabled = isVisible;
		}
	}
}
