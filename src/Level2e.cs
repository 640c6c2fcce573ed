/*
 * Drives a level with a ground block that rises and later sinks, a platform hidden when a camel
 * obstacle triggers, and two pieces that slide away when touched. Sensors start each motion. An
 * integer state keeps the ground's rise and descent to one pass each in order, and Reset stops
 * every coroutine and tween and restores the saved starting positions.
 */
using UnityEngine;
using System.Collections;
using MoreMountains.CorgiEngine;

public class Level2e : Level
{
	[Header("Level 2e")]
	public LevelLimits levelBound1;
	public LevelLimits levelBound2;
	public GameObject movingGround;
	/// <summary>
	/// 0 means resting low, 1 rising, 2 raised, 3 descending, and 4 lowered again. The ground
	/// returns to 0 only in Reset.
	/// </summary>
	private int movingGround_state;
	private Vector2 movingGround_initialPosition;
	public MovingObstacle obstacleCamel;
	public RythmicPlatform platformCamel;
	public GameObject removedPlatform;
	private Vector2 removedPlatform_initialPosition;
	public GameObject removedGround;
	private Vector2 removedGround_initialPosition;

	private AudioSource sfxEarthquake;

	public override void Awake()
	{
		base.Awake();

		movingGround_initialPosition = movingGround.transform.position;
		// Local positions are saved for these two because their tweens move them in local space.
		removedPlatform_initialPosition = removedPlatform.transform.localPosition;
		removedGround_initialPosition = removedGround.transform.localPosition;
	}

	private void OnEnable()
	{
		// The handler is added on enable and removed on disable, so it is never attached twice.
		obstacleCamel.Triggered += ObstacleCamel_Triggered;
	}

	private void OnDisable()
	{
		obstacleCamel.Triggered -= ObstacleCamel_Triggered;
	}

	public override void Start()
	{
		base.Start();

		GameManager.Instance.GetComponent<RIPGameManager>().canBePaused = true;

		// show the feedback
		if (isFirstTime)
		{
			isFirstTime = false;
			RIPGUIManager.Instance.screenGrowl.GrowlLevel(levelData, 0.2f);
		}
	}

	public override void Reset()
	{
		base.Reset();

		if (levelManager == null)
		{
			levelManager = LevelManager.Instance.GetComponent<RIPLevelManager>();
		}

		if (sfxEarthquake != null)
		{
			sfxEarthquake.Stop();
		}

		// The player is turned left only before any checkpoint is reached.
		if (levelManager.currentCheckPointIndex <= 0)
		{
			if (player)
			{
				player.FaceLeft();
			}
		}

		StopAllCoroutines();

		movingGround_state = 0;
		movingGround.transform.position = movingGround_initialPosition;
		movingGround.GetComponent<BoxCollider2D>().enabled = true;
		platformCamel.Show();

		// The tweens are stopped first so they cannot move the pieces away from the restored
		// positions.
		iTween.Stop(removedPlatform);
		removedPlatform.SetActive(true);
		removedPlatform.transform.localPosition = removedPlatform_initialPosition;

		iTween.Stop(removedGround);
		removedGround.SetActive(true);
		removedGround.transform.localPosition = removedGround_initialPosition;
	}

	public override void Update()
	{
		base.Update();
	}

	private void ObstacleCamel_Triggered(Obstacle obstacle)
	{
		platformCamel.Hide();
	}

	public void SensorChangeLevelBound1Touched()
	{
		levelManager.ChangeLevelBounds(levelBound1);
	}

	public void SensorChangeLevelBound2Touched()
	{
		levelManager.ChangeLevelBounds(levelBound2);
	}

	public void SensorMovingGroundUpTouched()
	{
		// A repeat touch while rising, raised or after the descent does nothing.
		if (movingGround_state == 0)
		{
			StartCoroutine(MovingGroundUpCo());
		}
	}

	public void SensorMovingGroundDownTouched()
	{
		if (movingGround_state == 2)
		{
			StartCoroutine(MovingGroundDownCo());
		}
	}

	private IEnumerator MovingGroundUpCo()
	{
		movingGround_state = 1;

		sfxEarthquake = SoundManager.PlaySFX("ambience_earthquake");

		// up
		var speed = 7.5f;
		var position = (Vector2)movingGround.transform.position;

		// Rises at 7.5 units per second per fixed step until y reaches 3.19. With a 0.02 s step it
		// moves 0.15 per step, so it can overshoot by up to that much.
		while (position.y < 3.19f)
		{
			position.y += speed * Time.fixedDeltaTime;
			movingGround.transform.position = position;

			yield return new WaitForFixedUpdate();
		}

		sfxEarthquake.Stop();

		// The collider is off while the ground is raised, and the descent turns it back on.
		movingGround.GetComponent<BoxCollider2D>().enabled = false;
		movingGround_state = 2;
		yield return 0;
	}

	private IEnumerator MovingGroundDownCo()
	{
		movingGround_state = 3;

		movingGround.GetComponent<BoxCollider2D>().enabled = true;

		sfxEarthquake = SoundManager.PlaySFX("ambience_earthquake");

		var speed = 11f;
		var position = (Vector2)movingGround.transform.position;

		while (position.y > movingGround_initialPosition.y)
		{
			// Mathf.Max clamps the last step so the ground stops exactly at its starting height.
			position.y = Mathf.Max(position.y - speed * Time.fixedDeltaTime, movingGround_initialPosition.y);
			movingGround.transform.position = position;

			yield return new WaitForFixedUpdate();
		}

		sfxEarthquake.Stop();

		movingGround_state = 4;
		yield return 0;
	}

	public void SensorRemovedPlatformTouched()
	{
		// Slides the platform 20 units down in local space over 8 seconds.
		iTween.MoveBy(removedPlatform, iTween.Hash(
			"time", 8f,
			"y", -20f,
			"islocal", true
		));
	}

	public void SensorRemovedGroundTouched()
	{
		iTween.MoveBy(removedGround, iTween.Hash(
			"time", 8f,
			"y", -20f,
			"islocal", true
		));
	}
}
