/*
 * Runs a level with a snake encounter and a timed sequence of appearing platforms, resetting its
 * whole state whenever Reset runs. Touching the start sensor freezes the player and runs an intro
 * that raises the bridges and brings in both snakes, then starts four waves. In each wave the left
 * snake drops fires and the right snake drops bombs that knock out bridges. Fires and bombs come
 * from two pools filled in Awake and reused every wave, and the fires and bombs lists track the
 * current wave so Reset can park them. A separate cutscene ends by opening the secret gate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;

public class Level2d : Level
{
	private const int NUM_GRID = 14;

	[Header("Prefabs")]
	[Header("Level 2d")]
	public GameObject firePrefab;
	public GameObject bombPrefab;
	public GameObject fireHitPrefab;
	public GameObject bombHitPrefab;
	public GameObject fireLaunchPrefab;
	public GameObject bombLaunchPrefab;
	public GameObject bridgeDarkHitPrefab;
	public GameObject bridgeLightHitPrefab;
	public Animator snakePrefab;

	[Space(10f)]
	public LevelLimits levelBound1;
	public LevelLimits levelBound2;

	[Header("Boss Snake")]
	public Animator snakeDoor;
	public GameObject snakeLeftContainer;
	public GameObject snakeRightContainer;
	public Animator snakeLeft;
	public Animator snakeRight;

	public Animator secretGate;
	public GameObject gateLeft;
	public GameObject gateRight;
	/// <summary>
	/// Resting height of the bridges, read from the first bridge. Reset lowers every bridge 6 units
	/// below it, the intro raises them back to it, and projectiles aim at fixed offsets above it.
	/// </summary>
	private float _initialBridgePositionY;

	public Transform projectilesContainer;
	/// <summary>
	/// The launch effect of the current volley, recycled 0.81 s after it is spawned.
	/// </summary>
	private GameObject launcher;

	/// <summary>
	/// Keeps the intro from running twice before the next Reset.
	/// </summary>
	private bool isStarted;
	private AudioSource audioSourceEarthQuake;

	[Header("CutScenes")]
	public CutScene cutSceneOldMan;
	public ParticleSystem gateParticle;
	public GameObject oldManMummy;
	public Animator oldManMummyAnimator;

	[Header("Rythmic Platform")]
	public List<RythmicPlatform> platforms = new List<RythmicPlatform>();

	[Header("Bridge")]
	public List<GameObject> bridges = new List<GameObject>();

	private List<GameObject> firesPool = new List<GameObject>();
	private List<GameObject> bombsPool = new List<GameObject>();

	/// <summary>
	/// The projectiles of the wave now falling, kept so Reset can park any that are still in
	/// flight.
	/// </summary>
	private List<GameObject> fires = new List<GameObject>();
	private List<GameObject> bombs = new List<GameObject>();
	private List<GameObject> hits = new List<GameObject>();

	public override void Awake()
	{
		base.Awake();

		// Requires at least one bridge, and treats every bridge as having the same resting height.
		_initialBridgePositionY = bridges[0].transform.position.y;

		// Each wave places at most 8 pattern fires plus 4 fixed side fires, so 18 pooled fires and
		// bombs always cover one wave. Pooled objects park off screen at (-100, -100) rather than
		// being deactivated.
		for (var i = 0; i < 18; ++i)
		{
			var fire = firePrefab.Spawn(projectilesContainer, new Vector3(-100, -100, 0f));
			firesPool.Add(fire);

			var bomb = bombPrefab.Spawn(projectilesContainer, new Vector3(-100, -100, 0f));
			bombsPool.Add(bomb);
		}
	}

	public override void Start()
	{
		base.Start();

		SoundManager.PlayConnection("Pyramid");

		Reset();
	}

	public override void Reset()
	{
		base.Reset();

		// Snakes from an earlier run are recycled before fresh ones are spawned, so only one pair
		// exists at a time.
		if (snakeLeft != null)
		{
			snakeLeft.Recycle();
		}

		if (snakeRight != null)
		{
			snakeRight.Recycle();
		}

		snakeLeft = snakePrefab.Spawn(snakeLeftContainer.transform, new Vector3(0f, 0f, 0f));
		snakeRight = snakePrefab.Spawn(snakeRightContainer.transform, new Vector3(0f, 0f, 0f));
		// Negating the x scale mirrors the right snake so the two face each other.
		snakeRight.transform.localScale = new Vector3(snakeRight.transform.localScale.x * -1f, snakeRight.transform.localScale.y, snakeRight.transform.localScale.z);

		// Turning the door off and on again restarts its Animator, so the door comes back closed.
		snakeDoor.gameObject.SetActive(false);
		snakeDoor.gameObject.SetActive(true);

		if (audioSourceEarthQuake)
		{
			audioSourceEarthQuake.Stop();
		}

		// The level manager's first spawn resets the level before its Start has found the player.
		if (player)
		{
			player.FaceLeft();
		}
		isStarted = false;

		camera.Shake(Vector3.zero);

		// Equal minimum and maximum zoom pin the camera at 5.4. The second bound sensor and the
		// intro later pin it at 8.1 and 10.8.
		camera.ZoomSpeed = 0f;
		camera.MaximumZoom = 5.4f;
		camera.MinimumZoom = 5.4f;

		// Ends the intro, the waves, the platform loop and any pending platform hide before the
		// state below is restored, so none of them can overwrite it afterwards.
		StopAllCoroutines();

		// Only platform 0 stays visible, matching the start of the sequence, where platform 0
		// appears at time 0.
		for (var i = 1; i < platforms.Count; i++)
		{
			platforms[i].Hide();
		}

		platforms[0].Show();

		gateLeft.SetActive(false);
		gateRight.SetActive(false);

		for (var i = 0; i < fires.Count; ++i)
		{
			if (fires[i].gameObject != null)
			{
				HideProjectile(fires[i]);
			}
		}

		// The lists are replaced so a later Reset does not park these objects again.
		fires = new List<GameObject>();

		for (var i = 0; i < bombs.Count; ++i)
		{
			if (bombs[i].gameObject != null)
			{
				HideProjectile(bombs[i]);
			}
		}

		bombs = new List<GameObject>();

		for (var i = 0; i < bridges.Count; ++i)
		{
			iTween.Stop(bridges[i]);
			bridges[i].gameObject.SetActive(true);
			// Bridges start 6 units below their resting height, ready for the intro to lift them.
			bridges[i].transform.position = new Vector3(bridges[i].transform.position.x, _initialBridgePositionY - 6f, bridges[i].transform.position.z);
		}

		for (var i = 0; i < hits.Count; i++)
		{
			if (hits[i].gameObject != null)
			{
				hits[i].gameObject.SetActive(true);
				hits[i].gameObject.Recycle();
			}
		}

		oldManMummyAnimator.SetBool("isOpen", true);
		gateParticle.gameObject.SetActive(false);
	}

	public override void Update()
	{
		base.Update();

		// Flips the mummy to face the player, and writes the scale only when its sign is wrong.
		if (player.transform.position.x > oldManMummy.transform.position.x)
		{
			if (oldManMummy.transform.localScale.x > 0f)
			{
				oldManMummy.transform.localScale = new Vector2(-0.8f, 0.8f);
			}
		}
		else
		{
			if (oldManMummy.transform.localScale.x < 0f)
			{
				oldManMummy.transform.localScale = new Vector2(0.8f, 0.8f);
			}
		}
	}

	public void SensorChangeLevelBoundTouched()
	{
		levelManager.ChangeLevelBounds(levelBound1);
		SoundManager.PlayConnection("BGM_Snake");
	}

	public void SensorChangeLevelBound2Touched()
	{
		camera.ZoomSpeed = 0.15f;
		camera.MaximumZoom = 8.1f;
		camera.MinimumZoom = 8.1f;

		levelManager.ChangeLevelBounds(levelBound2);
		SoundManager.PlayConnection("Pyramid");
	}

	public void SensorStartPlatformTouched()
	{
		DoRhytmicPlatformsGame();
	}

	public void SensorStartTouched()
	{
		if (!isStarted)
		{
			StartAnimation();

			isStarted = true;
		}
	}

	public void StartAnimation()
	{
		// The player stays frozen until the end of the intro sets CanMove again.
		GameManager.Instance.FreezeCharacter();
		camera.StartCinematicMode();
		StartCoroutine(StartAnimationCo());
	}

	private IEnumerator StartAnimationCo()
	{
		camera.ZoomSpeed = 0.2f;
		camera.MaximumZoom = 10.8f;
		camera.MinimumZoom = 10.8f;

		snakeLeft.gameObject.SetActive(true);
		snakeRight.gameObject.SetActive(true);

		snakeLeft.SetBool("backToIdle", false);
		snakeRight.SetBool("backToIdle", false);

		yield return new WaitForSeconds(1.3f);
		CharacterDialogue.Instance.Play(CharacterDialogue.MARK_EXCLAMATION, 2f);

		audioSourceEarthQuake = SoundManager.PlaySFX("ambience_earthquake");
		camera.Shake(new Vector3(0.08f, 2.6f, 1f));

		gateLeft.SetActive(true);
		gateRight.SetActive(true);

		SoundManager.PlaySFX("sfx_gate", false, 0.1f);

		yield return new WaitForSeconds(0.8f);

		for (var i = 0; i < bridges.Count; i++)
		{
			// The delay falls as the index rises, so the last bridge moves first. With 14 bridges,
			// bridge 13 starts after 0.07 s and bridge 0 after 0.98 s, and easeOutBack overshoots
			// slightly before settling.
			iTween.MoveTo(bridges[i].gameObject, iTween.Hash(
				"time", 0.8f,
				"delay", (bridges.Count - i) * 0.07f,
				"y", _initialBridgePositionY,
				"easetype", iTween.EaseType.easeOutBack));
		}

		yield return new WaitForSeconds(1.4f);

		audioSourceEarthQuake.Stop();

		snakeDoor.SetBool("isOpen", true);

		yield return new WaitForSeconds(0.4f);

		snakeLeft.SetBool("isIn", true);
		snakeRight.SetBool("isIn", true);

		yield return new WaitForSeconds(1.0f);

		CharacterDialogue.Instance.Play("Cool", 2f);

		yield return new WaitForSeconds(0.5f);

		camera.StopCinematicMode();
		GameManager.Instance.CanMove = true;

		// show the feedback
		if (isFirstTime)
		{
			isFirstTime = false;
			RIPGUIManager.Instance.screenGrowl.GrowlLevel(levelData, 0f);
		}

		// The waves begin as soon as control returns to the player.
		DoSnakeGame();
	}

	public void DoRhytmicPlatformsGame()
	{
		StartCoroutine(DoRhytmicPlatformsGameCo());
	}

	private IEnumerator DoRhytmicPlatformsGameCo()
	{
		// The show times are made cumulative below, so platform i appears at 2·i s (0, 2, 4 … 20
		// s). Each platform hides after its own hide duration, which shortens from 2 s to 1.5 s.
		// The arrays hold 11 entries, so the platforms list must not exceed 11.
		float[] showDurations = { 0f, 2f, 2f, 2f, 2f, 2f, 2f, 2f, 2f, 2f, 2f };
		float[] hideDurations = { 2f, 1.9f, 1.8f, 1.7f, 1.6f, 1.5f, 1.5f, 1.5f, 1.5f, 1.5f, 1.5f };
		bool[] isShown = new bool[11];

		for (var i = 1; i < showDurations.Length; i++)
		{
			showDurations[i] += showDurations[i - 1];
		}

		float elapsedTime = 0f;

		while (true)
		{
			// The clock advances by one fixed step per WaitForFixedUpdate, so show times follow
			// physics time.
			elapsedTime += Time.fixedDeltaTime;

			var isFinished = true;

			for (var i = 0; i < platforms.Count; i++)
			{
				// Each platform is shown once, and its own hide timer starts at that moment.
				if (!isShown[i] && elapsedTime >= showDurations[i])
				{
					isShown[i] = true;

					platforms[i].Show();
					HidePlatform(platforms[i], hideDurations[i]);

					// Platform 0 appears without the sound.
					if (i != 0)
					{
						SoundManager.PlaySFX("sfx_rhytmicplatform");
					}
				}

				if (isShown[i])
					isFinished = false;
			}

			// The loop never exits, and only StopAllCoroutines in Reset ends it.
			if (isFinished)
				yield return null;
			else
				yield return new WaitForFixedUpdate();
		}
	}

	private void HidePlatform(RythmicPlatform platform, float delay)
	{
		StartCoroutine(HidePlatformCo(platform, delay));
	}

	private IEnumerator HidePlatformCo(RythmicPlatform platform, float delay)
	{
		yield return new WaitForSeconds(delay);

		platform.Hide();
	}

	public void DoSnakeGame()
	{
		StartCoroutine(DoSnakeGameCo());
	}

	private IEnumerator DoSnakeGameCo()
	{
		// Each row is one wave and each entry is a bridge index, with -1 marking an empty slot.
		// The indices reach 13, so bridges must hold at least 14 entries.
		int[,] firePatterns = new int[4, 8]
		{
			{1,2,4,6,7,10,12,13},
			{0,1,3,5,7,9,13,-1},
			{-1,3,-1,5,-1,-1,-1,-1},
			{4,5,-1,-1,-1,-1,-1,-1}
		};

		// Bridges listed here are knocked out at the end of their wave. For example, wave 0
		// removes bridges 2, 6, 8 and 11.
		int[,] bombPatterns = new int[4, 8]
		{
			{2,6,8,11,-1,-1,-1,-1},
			{4,7,10,12,13,-1,-1,-1},
			{0,1,9,-1,-1,-1,-1,-1},
			{3,-1,-1,-1,-1,-1,-1,-1}
		};

		// Fall time of each projectile, varied by up to 0.05 s each way below.
		var projectileDuration = 0.4f;

		for (var i = 0; i < 4; ++i)
		{
			Debug.Log("Wave " + i);

			yield return new WaitForSeconds(1f);

			snakeLeft.SetBool("doSpit", true);
			SoundManager.PlaySFX("sfx_snuksnake_shoot");

			yield return new WaitForSeconds(1.1f);

			snakeLeft.SetBool("doSpit", false);

			// Requires the snake to have a child named projectile, which marks where the launch
			// effect starts.
			launcher = fireLaunchPrefab.Spawn(projectilesContainer, snakeLeft.transform.FindChild("projectile").position);

			camera.Shake(new Vector3(0.5f, 0.5f, 1f));

			iTween.ScaleFrom(launcher.gameObject, iTween.Hash(
				"time", 0.1f,
				"x", 0.4f,
				"y", 0.4f,
				"easetype", iTween.EaseType.linear
				));

			// The launch effect climbs to y 24.91 in 0.3 s and is recycled 0.81 s after launch.
			iTween.MoveTo(launcher.gameObject, iTween.Hash(
				"time", 0.3f,
				"y", 24.91f,
				"easetype", iTween.EaseType.linear
				));

			yield return new WaitForSeconds(0.81f);

			launcher.Recycle();

			fires = new List<GameObject>();
			var len = firePatterns.GetLength(1);
			var counter = 0;

			GameObject fire;

			for (var j = 0; j < len; ++j)
			{
				// Only bridges still active get a fire, so a bridge bombed in an earlier wave is
				// skipped. The counter restarts at 0 each wave, so the same pooled fires are
				// reused.
				if (firePatterns[i, j] > -1 && bridges[firePatterns[i, j]].activeSelf)
				{
					fire = firesPool[counter++];
					fire.transform.position = new Vector3(bridges[firePatterns[i, j]].transform.position.x, 13f + Random.Range(-0.3f, 0.3f), 0f);
					fires.Add(fire);
				}
			}

			// Four fires at fixed x positions (-4, -2.5, 21.5 and 23) land outside the bridge row
			// every wave.
			fire = firesPool[counter++];
			fire.transform.position = new Vector3(-2.5f, 13f, 0f);
			fires.Add(fire);

			fire = firesPool[counter++];
			fire.transform.position = new Vector3(21.5f, 13f, 0f);
			fires.Add(fire);

			fire = firesPool[counter++];
			fire.transform.position = new Vector3(-4f, 13f, 0f);
			fires.Add(fire);

			fire = firesPool[counter++];
			fire.transform.position = new Vector3(23f, 13f, 0f);
			fires.Add(fire);

			for (var j = 0; j < fires.Count; j++)
			{
				fire = fires[j];
				// When the fall ends, iTween calls CreateExplosionFire on this object by message,
				// passing the fire, which is why that private method is never called directly.
				iTween.MoveTo(fire.gameObject, iTween.Hash(
					"time", projectileDuration + Random.Range(-0.05f, 0.05f),
					"y", _initialBridgePositionY + 1f,
					"easetype", iTween.EaseType.linear,
					"oncomplete", "CreateExplosionFire",
					"oncompletetarget", gameObject,
					"oncompleteparams", fire.gameObject));
			}

			// Waits for the longest possible fall, 0.4 + 0.05 s, before the explosion sound and
			// shake.
			yield return new WaitForSeconds(projectileDuration + 0.05f);

			SoundManager.PlaySFX("sfx_explosion");

			camera.Shake(new Vector3(0.5f, 0.5f, 1f));

			// Every fire has landed and been parked by now, so the list is cleared.
			fires = new List<GameObject>();

			yield return new WaitForSeconds(1f);

			snakeRight.SetBool("doSpit", true);
			SoundManager.PlaySFX("sfx_snuksnake_shoot");

			yield return new WaitForSeconds(1.1f);

			snakeRight.SetBool("doSpit", false);

			launcher = bombLaunchPrefab.Spawn(projectilesContainer, snakeRight.transform.FindChild("projectile").position);

			iTween.ScaleFrom(launcher.gameObject, iTween.Hash(
				"time", 0.1f,
				"x", 0.4f,
				"y", 0.4f,
				"easetype", iTween.EaseType.linear
				));

			iTween.MoveTo(launcher.gameObject, iTween.Hash(
				"time", 0.3f,
				"y", 24.91f,
				"easetype", iTween.EaseType.linear
				));

			camera.Shake(new Vector3(0.5f, 0.5f, 1f));

			yield return new WaitForSeconds(0.81f);

			launcher.Recycle();

			bombs = new List<GameObject>();
			len = bombPatterns.GetLength(1);
			counter = 0;

			for (var j = 0; j < len; ++j)
			{
				if (bombPatterns[i, j] > -1 && bridges[bombPatterns[i, j]].activeSelf)
				{
					var bomb = bombsPool[counter++];
					bomb.transform.position = new Vector3(bridges[bombPatterns[i, j]].transform.position.x, 13f + Random.Range(-0.3f, 0.3f));
					bombs.Add(bomb);
				}
			}

			for (var j = 0; j < bombs.Count; j++)
			{
				var bomb = bombs[j];
				// Bombs stop 0.54 above the bridge height, lower than fires, which stop at +1.
				iTween.MoveTo(bomb.gameObject, iTween.Hash(
					"time", projectileDuration + Random.Range(-0.05f, 0.05f),
					"y", _initialBridgePositionY + 0.54f,
					"easetype", iTween.EaseType.linear,
					"oncomplete", "CreateExplosionBomb",
					"oncompletetarget", gameObject,
					"oncompleteparams", bomb.gameObject));
			}

			yield return new WaitForSeconds(projectileDuration + 0.05f);

			SoundManager.PlaySFX("sfx_explosion");

			camera.Shake(new Vector3(0.5f, 0.5f, 1f));

			len = bombPatterns.GetLength(1);

			// The break effect spawns only for bridges that are still active. The bridge is then
			// deactivated, so later waves place nothing over it until Reset turns it back on.
			for (var j = 0; j < len; j++)
			{
				if (bombPatterns[i, j] > -1)
				{
					if (bridges[bombPatterns[i, j]].activeSelf)
					{
						CreateBridgeHit(bridges[bombPatterns[i, j]], bombPatterns[i, j]);
					}

					bridges[bombPatterns[i, j]].SetActive(false);
				}
			}

			yield return new WaitForSeconds(1f);
		}

		snakeLeft.SetBool("isIn", false);
		snakeRight.SetBool("isIn", false);

		snakeDoor.SetBool("isOpen", false);

		yield return new WaitForSeconds(0.5f);

		gateLeft.SetActive(false);

		SoundManager.PlayConnection("PyramidWider");
		CharacterDialogue.Instance.Play(CharacterDialogue.MARK_SPEECHLESS, 2f);

		yield return new WaitForSeconds(0.5f);

		// The surviving bridges sink 6 units from where they are, and inactive ones are skipped.
		for (var i = 0; i < bridges.Count; i++)
		{
			if (bridges[i].activeInHierarchy)
				iTween.MoveTo(bridges[i].gameObject, iTween.Hash("time", 0.7f, "y", bridges[i].gameObject.transform.position.y - 6f));
		}
	}

	private void CreateExplosionBomb(GameObject bomb)
	{
		bombHitPrefab.Spawn(projectilesContainer, bomb.transform.position);
		HideProjectile(bomb);
	}

	private void CreateBridgeHit(GameObject bridge, int index)
	{
		// Even indices use the dark effect and odd indices the light one. For example, bridge 6
		// gets dark and bridge 11 gets light.
		var hit = (index % 2 == 0) ? bridgeDarkHitPrefab : bridgeLightHitPrefab;
		hit.Spawn(projectilesContainer, bridge.transform.position);
	}

	private void CreateExplosionFire(GameObject fire)
	{
		fireHitPrefab.Spawn(projectilesContainer, fire.transform.position);
		HideProjectile(fire);
	}

	/// <summary>
	/// Stopping the tween first keeps a later oncomplete from firing for a parked projectile. The
	/// parking spot is the same one the pools start at.
	/// </summary>
	private void HideProjectile(GameObject projectile)
	{
		iTween.Stop(projectile);
		projectile.transform.position = new Vector2(-100, -100);
	}

	/// <summary>
	/// Draws editor lines between consecutive platforms to show their order.
	/// </summary>
	private void OnDrawGizmos()
	{
		for (var i = 0; i < platforms.Count - 1; i++)
		{
			Gizmos.DrawLine(platforms[i].transform.position, platforms[i + 1].transform.position);
		}
	}

	public void SensorSecretGateTouched()
	{
	}

	/// <summary>
	/// Started when the old-man cutscene ends. It hands control back and clears the look-ahead that
	/// the cutscene set.
	/// </summary>
	private IEnumerator SecretGateCo()
	{
		GameManager.Instance.FreezeCharacter();
		camera.StartCinematicMode();

		camera.Shake(new Vector3(0.09f, 3f, 1f));
		gateParticle.gameObject.SetActive(true);

		audioSourceEarthQuake = SoundManager.PlaySFX("ambience_earthquake");

		yield return new WaitForSeconds(1f);

		secretGate.SetBool("isOpen", true);

		yield return new WaitForSeconds(2f);

		audioSourceEarthQuake.Stop();
		camera.StopCinematicMode();
		GameManager.Instance.CanMove = true;
		camera.fixedLookAhead = Vector3.zero;
		yield return null;
	}

	public void SensorCutSceneOldManTriggered()
	{
		StartCoroutine(CutSceneOldManCo());
	}

	private IEnumerator CutSceneOldManCo()
	{
		GameManager.Instance.FreezeCharacter();

		// Waits for the player to land so the cutscene does not start mid-air.
		while (!player.controller.State.IsGrounded)
		{
			yield return new WaitForFixedUpdate();
		}

		camera.fixedLookAhead = new Vector3(-6f, 0f, 0f);
		camera.StartCinematicMode();

		RIPCutSceneManager.Instance.PlayCutScene(cutSceneOldMan);

		// Polls the cutscene each fixed step until it reports completion, then stops it before
		// opening the gate.
		while (!cutSceneOldMan.isCompleted)
		{
			yield return new WaitForFixedUpdate();
		}

		RIPCutSceneManager.Instance.StopCutScene();
		StartCoroutine(SecretGateCo());
	}
}
