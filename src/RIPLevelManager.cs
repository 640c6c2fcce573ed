/*
 * Extends the engine's level manager with checkpoint progress, memento collection, death and
 * restart handling, level transitions and switchable level bounds. Awake copies the inspector
 * checkpoint list into the base list, and PlayerHit events move the current index forward only.
 * Start does its own setup without calling the base Start, prepares hidden dead head and body
 * props and spawns the player. Update runs the memento countdown, which KillPlayer cancels;
 * Restart respawns at the current checkpoint. GotoLevel ramps a bloom effect, fades a blocker and
 * then loads a scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using MoreMountains.CorgiEngine;
using UnityStandardAssets.ImageEffects;

public class RIPLevelManager : LevelManager
{
	/// <summary>
	/// Seconds the player must stay alive after touching a memento before it unlocks; also the full
	/// length passed to the growl timer display.
	/// </summary>
	public const float MEMENTO_TIMER = 1.5f;

    public static new RIPLevelManager InstanceRIP
    {
        get
        {
            return (RIPLevelManager)Instance;
        }
    }

    public int currentCheckPointIndex
    {
        get
        {
            return _currentCheckPointIndex;
        }
    }

	[Space(10)]
	[Header("RIP Level Manager")]
	public LevelLimits levelBounds;			// the level bounds for CAMERA + PLAYER

	private RIPGameManager gameManagerRIP;
	private RIPCameraController cameraRIP;
	private TimmyCharacter player;

	[Space(10)]
	[Header("Prefabs")]
	public TimmyDeadHead deadHeadPrefab;
    public TimmyDeadBody deadBodyPrefab;
    public CharacterDialogue characterDialoguePrefab;

    private TimmyDeadHead deadHead;
	private TimmyDeadBody deadBody;

	public List<RIPCheckPoint> RIPCheckpoints;

    [HideInInspector]
    public Memento mementoProcessing;

	float timerMemento;
	AudioSource audioMemento;

    public override void Awake()
    {
        base.Awake();

        // List order defines progress, because only a higher index can become the current
        // checkpoint.
        _checkpoints = new List<CheckPoint>();
        for (int i = 0; i < RIPCheckpoints.Count; i++)
        {
            _checkpoints.Add(RIPCheckpoints[i]);
        }

        // When the field is empty, an object tagged LevelBounds with a LevelLimits component must
        // exist in the scene.
        if (levelBounds == null)
        {
            levelBounds = GameObject.FindGameObjectWithTag("LevelBounds").GetComponent<LevelLimits>();
        }
    }

    public override void Start()
    {
        // sets the current points to the level's starting points
        _savedPoints = GameManager.Instance.Points;

        // -1 means the level has no checkpoints, and every spawn call is then skipped.
        _currentCheckPointIndex = _checkpoints.Count > 0 ? 0 : -1;

        // we initialize our timer
        _started = DateTime.UtcNow;

        // we get a reference to our camera
        _cameraController = FindObjectOfType<CameraController>();

		// we set up our special variables
		cameraRIP = FindObjectOfType<RIPCameraController>();
		gameManagerRIP = GameManager.Instance.GetComponent<RIPGameManager>();
		gameManagerRIP.ResetTimeScale();

		// we setup our player
		player = _player.GetComponent<TimmyCharacter>();
		// The props are created once, far off screen and hidden, and reused on every death instead
		// of being spawned each time.
		deadBody = Instantiate(deadBodyPrefab, new Vector3(-100f, -100f, 0f), Quaternion.identity);
		deadHead = Instantiate(deadHeadPrefab, new Vector3(-100f, -100f, 0f), Quaternion.identity);

		// This scale matches the player's size; KillPlayer later sets the body's scale to ±1 to
		// face the player's direction.
		deadBody.transform.localScale = player.transform.localScale;
		deadHead.transform.localScale = player.transform.localScale;

        characterDialoguePrefab.Spawn();

		deadBody.SetActive(false);
		deadHead.SetActive(false);

		// we get the list of our scene's checkpoints and pass them to our checkpoint assigner
		System.Collections.Generic.IEnumerable<IPlayerRespawnListener> listeners = FindObjectsOfType<MonoBehaviour>().OfType<IPlayerRespawnListener>();
		foreach (IPlayerRespawnListener listener in listeners)
		{
            // Every respawn listener is assigned to every checkpoint, from the last one to the
            // first.
            for (int i = _checkpoints.Count - 1; i >= 0; i--)
            {
                _checkpoints[i].AssignObjectToCheckPoint(listener);
            }
		}

		// we set the name of the level
		if (GUIManager.Instance != null)
		{
			GUIManager.Instance.SetLevelName(SceneManager.GetActiveScene().name);
			GUIManager.Instance.FaderOn(false, IntroFadeDuration);
		}

        // we spawn the player at the current checkpoint index
        if (_currentCheckPointIndex != -1)
        {
            _checkpoints[_currentCheckPointIndex].SpawnPlayer(_player);
        }
    }

    private void OnEnable()
    {
        foreach (RIPCheckPoint checkpoint in _checkpoints)
        {
            // Awake runs before OnEnable on the same object, so the list is already built when
            // these handlers are attached.
            checkpoint.PlayerHit += Checkpoint_PlayerHit;
        }
    }

    private void OnDisable()
    {
        foreach (RIPCheckPoint checkpoint in _checkpoints)
        {
            checkpoint.PlayerHit -= Checkpoint_PlayerHit;
        }
    }

    private void Checkpoint_PlayerHit(RIPCheckPoint checkpoint)
    {
        // Example: with index 2 current, touching checkpoint 1 does nothing and touching
        // checkpoint 3 makes it current; an unlisted checkpoint gives -1 and is ignored.
        int index = _checkpoints.IndexOf(checkpoint);

        if (index > -1 && index > _currentCheckPointIndex)
        {
            _currentCheckPointIndex = index;

            SoundManager.PlaySFX("sfx_checkpoint");
            GameManager.Instance.Player.GetComponent<TimmyCharacter>().checkpointEffect.Play();
        }
    }

    public void PlayerHitCheckPoint(RIPCheckPoint checkpoint)
    {
    }

    public void MementoObtained(Memento memento)
    {
		// Touching a memento restarts the 1.5 second countdown, and a newer memento replaces one
		// still counting down without unlocking it.
		SoundManager.PlaySFX("sfx_memento_get");
		// Loops until the countdown ends, the player dies or another memento replaces it, which
		// stops the earlier tick here.
		if (audioMemento)
		{
			audioMemento.Stop ();
		}
		audioMemento = SoundManager.PlaySFX ("sfx_memento_tick", true);
        mementoProcessing = memento;

        timerMemento = MEMENTO_TIMER;

        RIPGUIManager.Instance.screenGrowl.GrowlMemento(mementoProcessing.memento);
    }

    public void CollectMemo(string id)
    {
        // Unlocking and the growl happen only the first time; collecting an already unlocked memo
        // does nothing.
        MemoData data = DataManager.Instance.GetMemo(id);
        if (!data.isUnlocked)
        {
            DataManager.Instance.UnlockMemo(id);
            RIPGUIManager.Instance.screenGrowl.GrowlMemo(data);
        }
    }

    /// <summary>
    /// Every frame, updates the play timers and, while a memento is being collected, its countdown.
    /// When the countdown runs out, the memento is unlocked.
    /// </summary>
    public override void Update()
    {
        // Total play time uses unscaled time, so it keeps counting while paused at time scale 0;
        // the game and level timers use scaled time and stop while paused, dead or in cinematic
        // mode.
        DataManager.Instance.timePlayed += Time.unscaledDeltaTime;

        if (!player.isKilled && !cameraRIP.isCinematicMode)
        {
            Globals.gameTimer += Time.deltaTime;
            Globals.levelTimer += Time.deltaTime;

            if (mementoProcessing != null)
            {
                // Scaled time also freezes the countdown during a pause; at 60 frames per second
                // 1.5 seconds take about 90 frames.
                timerMemento -= Time.deltaTime;

                if (timerMemento <= 0f)
                {
                    mementoProcessing.memento.isUnlocked = true;
                    Globals.lastMementoObtained = mementoProcessing.memento;

					SoundManager.PlaySFX ("sfx_checkpoint");

                    mementoProcessing = null;

					if (audioMemento)
					{
						audioMemento.Stop ();
					}

                    RIPGUIManager.Instance.screenGrowl.growlMemento.ObtainMemento();
                }
                else
                {
                    RIPGUIManager.Instance.screenGrowl.growlMemento.UpdateTimer( timerMemento, MEMENTO_TIMER );
                }
            }
        }
    }

    /// <summary>
    /// Kills the player
    /// </summary>
    public override void KillPlayer()
    {
        // Returns at once if the player is already dead, so a second hit cannot repeat the death
        // effects or count another death.
        if (player.isKilled) { return; }
        Debug.Log("KillPlayer ();");

        _player.Kill();
        _cameraController.FollowsPlayer = false;
        // Half-speed slow motion lasts until Restart resets the time scale to 1.
        gameManagerRIP.SetTimeScale(0.5f);

        RIPGUIManager.Instance.screenDead.Show(GetComponent<Level>().levelData, GameManager.Instance.Player.GetComponent<TimmyCharacter>().lastDeathBy);
        cameraRIP.Shake(new Vector3(.07f, .6f, .5f));

        Globals.numDeath++;

        deadHead.SetActive(true);
        deadBody.SetActive(true);

        deadHead.transform.position = player.HeadPosition.transform.position;
        // The head gets an impulse of 5 to 15 sideways with a random sign and 10 upward, applied
        // up to 0.3 units off its centre, which also makes it spin.
        deadHead.GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector2(UnityEngine.Random.Range(5f, 15f) * (UnityEngine.Random.value < 0.5f ? 1f : -1f), 10f), player.HeadPosition.transform.position + (Vector3)UnityEngine.Random.insideUnitCircle * 0.3f, ForceMode2D.Impulse);

        // Only the sign of the player's x scale is kept, so the body faces the same way the player
        // did.
        deadBody.transform.localScale = new Vector3(player.transform.localScale.x > 0 ? 1f : -1f, 1f, 1f);
        deadBody.transform.position = player.transform.position;

        deadBody.ShowDie();

        // Dying cancels the memento countdown: it is not unlocked, its growl is hidden and the
        // tick sound stops.
        if (mementoProcessing)
        {
            RIPGUIManager.Instance.screenGrowl.HideGrowlMemento();
        }

        mementoProcessing = null;
        timerMemento = 0f;

        if (audioMemento)
        {
            audioMemento.Stop();
        }
    }

	public void Restart()
	{
		// Restores camera follow, respawns at the current checkpoint, hides the props, resets the
		// timer and points to the values saved at level start.
		_cameraController.FollowsPlayer = true;

        // we spawn the player at the current checkpoint index
        if (_currentCheckPointIndex != -1)
        {
            _checkpoints[_currentCheckPointIndex].SpawnPlayer(_player);
        }

        Debug.Log("Restart!");

        // A UnityException from hiding the death screen is ignored so the rest of the reset still
        // runs.
        try
        {
            RIPGUIManager.Instance.screenDead.Hide();
        }
        catch (UnityException)
        {
        }

        gameManagerRIP.ResetTimeScale();
        deadHead.SetActive(false);
        deadBody.SetActive(false);
        _started = DateTime.UtcNow;

        GameManager.Instance.SetPoints(_savedPoints);
    }

    /// <summary>
    /// Kills the player and respawns it at the last checkpoint.
    /// </summary>
    /// <returns>The player co.</returns>
    protected virtual IEnumerator KillPlayerCo()
    {
        _player.Kill();
        _cameraController.FollowsPlayer = false;

        // The two-second wait uses scaled time, so it lasts longer while time is slowed.
        yield return new WaitForSeconds(2f);

        // we toggle the camera's follow
        _cameraController.FollowsPlayer = true;

        // we spawn the player at the current checkpoint index
        if (_currentCheckPointIndex != -1)
        {
            _checkpoints[_currentCheckPointIndex].SpawnPlayer(_player);
        }

        // we reset our level timer
        _started = DateTime.UtcNow;

        GameManager.Instance.SetPoints(_savedPoints);
    }

    public override void GotoLevel(string levelName)
    {
        GotoLevel(levelName, 0.75f, true, false);
    }

	public void GotoLevel(string levelName, float duration = 0.75f, bool levelInbetween = true, bool isForced = false)
	{
		StartCoroutine(GotoLevelCo(levelName, duration, levelInbetween, isForced));
	}

    private IEnumerator GotoLevelCo(string levelName, float duration, bool levelInbetween, bool isForced)
    {
        GameManager.Instance.FreezeCharacter();
        player.Disable();

        // we define our target value for our camera intensity effect and compute its speed
        float cameraIntensityTarget = 45f;
        // Speed is chosen so the ramp takes about duration seconds: with 0.75, 45 / 0.75 = 60
        // intensity per second.
        float speed = cameraIntensityTarget / duration;
        bool isBlockerStarted = false;

        // we screw up the UI

        RIPGUIManager.Instance.GUI.Hide();
        // The one-second blocker fade is delayed by duration minus one second, so for durations of
        // at least one second it ends when the bloom ramp ends.
        iTween.FadeTo(cameraRIP.blocker, iTween.Hash("time", 1f, "alpha", 1.0f, "delay", duration - 1f, "easetype", iTween.EaseType.linear));

        // we put a onscreen filter for the lack of better stuff
        float cameraIntensity = 0;
        while (cameraIntensity < cameraIntensityTarget)
        {
            cameraIntensity += speed * Time.deltaTime;
            cameraRIP.GetComponent<BloomAndFlares>().bloomIntensity = cameraIntensity;
            cameraRIP.GetComponent<BloomAndFlares>().lensflareIntensity = cameraIntensity;

            yield return new WaitForFixedUpdate();
        }

        // The target scene is passed on through Globals; a normal transition goes through a
        // loading scene, while a forced one loads the target directly.
        Globals.nextSceneName = levelName;

        if (!isForced)
        {
			SceneManager.LoadScene (levelInbetween ? "SceneLoadingLevel" : "SceneLoading");
        }
        else
        {
            SceneManager.LoadScene(levelName);
        }

        yield return null;
    }

	// CAMERA

	public void ChangeLevelBounds(LevelLimits newLevelBound)
	{
		// Assigning the current bounds again does nothing; otherwise the new bounds are turned on
		// before the camera and player switch to them, and the old ones are turned off last.
		if (newLevelBound != levelBounds)
		{
			LevelLimits oldLevelBound = levelBounds;

			newLevelBound.gameObject.SetActive(true);

			cameraRIP.ChangeLevelBounds(newLevelBound);
			player.GetComponent<RIPPlayerBounds>().ChangeLevelBounds(newLevelBound);

			levelBounds = newLevelBound;

			oldLevelBound.gameObject.SetActive(false);
		}
	}
}
