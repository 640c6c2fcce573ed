/*
 * Runs level 1d's scripted events on top of the base Level: a falling-pipe collapse, a gated boss
 * arena, a three-round boss fight, and a closing reaper cutscene that warps to the ending scene.
 * Scene sensors call the public Sensor* methods, and most of them are guarded by an
 * ObstacleProperties.isTriggered flag so each fires once until Reset clears it. The boss runs as a
 * chain of coroutines started by name: Boss_PreGame, then Boss_PreGame_End, then Boss_Game, then
 * Boss_EndGame with the celebration. FixedUpdate reads the isBossMode and isBossMirrorMoving flags
 * that Boss_Game sets. Reset stops the named coroutines and restores the objects and flags so the
 * sequence can run again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;

public class Level1d : Level {

    [Header("Level 1d")]
	public List<FallingObstacle> fallingPipes = new List<FallingObstacle>();
    /// <summary>
    /// Triggered on its own after the whole list has fallen, following a heavier shake.
    /// </summary>
    public FallingObstacle lastFallingPipes;
    public ParticleSystem fallingPipesDust;

    /// <summary>
    /// Each ObstacleProperties here carries an isTriggered flag that stops its sensor from firing
    /// twice until Reset; bossProps also stores the boss start position.
    /// </summary>
    private ObstacleProperties fallingPipesProps = new ObstacleProperties();
    private ObstacleProperties endProps = new ObstacleProperties();

    public GameObject boss;
	public GameObject bossBoundLeft;
    public GameObject bossBoundRight;
    public GameObject bossBound;
    /// <summary>
    /// Mirror centre for FixedUpdate: x is the midpoint between boss and player when mirroring
    /// starts, y is the height added to the player's y.
    /// </summary>
    private Vector2 bossOffsetPosition;
    public GameObject bossGateLeft;
    public GameObject bossGateRight;
    public GameObject bossFireForeground;
    public GameObject bossFireBackground;
    private ObstacleProperties bossProps = new ObstacleProperties();
    private ObstacleProperties bossGateProps = new ObstacleProperties();
    /// <summary>
    /// Horizontal boss-to-player gap measured once when Boss_Game starts; later rounds walk the
    /// boss back in to this gap.
    /// </summary>
    private float bossInitialDistance;
    private float bossInitialDistanceY;
    /// <summary>
    /// isBossMode is set by Boss_Game and cleared only by Reset; isBossMirrorMoving is true only
    /// during the pulse phase of each round.
    /// </summary>
    private bool isBossMode = false;
    private bool isBossMirrorMoving = false;

    public GameObject bossHuman;
    public GameObject bossEvolving;
    public GameObject bossEvolvingEffect;
    public AnimationOnce bossRuins;
    public AudioClip bgmBossPreAudio;
	public AudioClip bgmBossAudio;
    /// <summary>
    /// Null means the boss music is not playing; it is checked before PlayBGMBossCo is started.
    /// </summary>
    [HideInInspector] public AudioSource bgmBoss;

    public string SFXBossEvolve;
    public string SFXBossStrike;
    /// <summary>
    /// Holds the last one-shot sound started here (earthquake, evolve or strike); Reset and
    /// OnCutSceneStop stop whichever was assigned last.
    /// </summary>
    private AudioSource audioSource;
    private bool isBossAnimation = false;

    [Header("Cutscenes")]
    public CutScene cutSceneBoss;
    public CutScene cutSceneGrim;
    public GameObject grimReaper;
    public GameObject warpPortal;

    private bool isBossFirstTime = true;

    public override void Awake() {
        base.Awake();
        // Captured in Awake, before any coroutine moves the boss, so Reset and Boss_Game can
        // restore its start position and height.
        bossProps.initialPosition = boss.transform.position;
    }

    public override void Start() {
        base.Start();

        if(isFirstTime) {
            isFirstTime = false;
            RIPGUIManager.Instance.screenGrowl.GrowlLevel(levelData, 0.2f);
        }
    }

    public override void Reset() {
        base.Reset();

		bossGateProps.isTriggered = false;
		bossGateLeft.SetActive(false);
        bossGateRight.SetActive(false);
        
        RIPGUIManager.Instance.GUI.healthBar.Hide(false);
        camera.fixedLookAhead = Vector3.zero;

        fallingPipesProps.isTriggered = false;
        // StopCoroutine with a name only halts coroutines started by name, which is how the pipe
        // and boss coroutines are launched.
        StopCoroutine("FallingPipes_Falling");
        camera.Shake(Vector3.zero);

        ParticleSystem.EmissionModule emissionModule = fallingPipesDust.emission;
        emissionModule.enabled = false;

        isBossMode = false;
        isBossMirrorMoving = false;
        bossProps.isTriggered = false;
        // The boss goes back to its start position and unit scale and is then hidden;
        // Boss_PreGame_End shows it again.
        boss.SetActive(true);
        boss.transform.position = bossProps.initialPosition;
        boss.transform.localScale = new Vector3(1, 1, 1);
        bossBound.SetActive(false);
        bossBoundLeft.SetActive(false);
        bossBoundRight.SetActive(false);
        boss.SetActive(false);
        bossEvolving.SetActive(false);
        bossHuman.SetActive(true);
        bossFireForeground.SetActive(false);
        // The foreground fire is flattened to zero height so the iTween in Boss_PreGame_End grows
        // it back to full size.
        bossFireForeground.transform.localScale = new Vector3(1, 0, 1);
        bossFireBackground.SetActive(false);
        isBossAnimation = false;
        bossEvolvingEffect.SetActive(false);

        StopCoroutine("Boss_PreGame");
        StopCoroutine("Boss_Game");
        StopCoroutine("Boss_EndGame");
        StopCoroutine("Boss_PreGame_End");
        // StopBGMBoss also halts PlayBGMBossCo, so the looping track cannot start after a reset.
        StopBGMBoss();

        SoundManager.GetCurrentSoundConnection();

        endProps.isTriggered = false;
        grimReaper.SetActive(false);
        warpPortal.SetActive(false);

        if(audioSource) {
            audioSource.Stop();
        }

        // Looked up here when unset; CutSceneGrimCo needs it for CollectMemo.
        if(levelManager == null) {
            levelManager = LevelManager.Instance.GetComponent<RIPLevelManager>();
        }
    }

    private void Update() {
        
        if(!isBossFirstTime) {
            if(isBossAnimation) {
            }
        }
    }

    private void FixedUpdate() {
        if(isBossMode) {
            // If the player dies during the fight, every coroutine on this component stops,
            // including the music and celebration ones; Reset then rebuilds the arena.
            TimmyCharacter player = GameManager.Instance.Player.GetComponent<TimmyCharacter>();
            if(player.isKilled) {
                StopCoroutine("Boss_PreGame");
                StopCoroutine("Boss_PreGame_End");
                StopCoroutine("Boss_Game");
                StopCoroutine("Boss_EndGame");
                StopAllCoroutines();
            } else if(isBossMirrorMoving) {
                // This mirrors the player's x around the centre: x = 2 * offset.x - player.x. For
                // example, boss at 10 and player at 4 give offset.x 7. When the player steps to 5,
                // the boss moves to 9, so the two close in together. The boss's y is the player's
                // y plus 0.95.
                Vector2 bossPosition = new Vector2(bossOffsetPosition.x - GameManager.Instance.Player.transform.position.x + bossOffsetPosition.x, GameManager.Instance.Player.transform.position.y + bossOffsetPosition.y);
                boss.transform.position = bossPosition;
            }
        } else {

        }
    }

    public void SensorFallingPipesTriggered() {
        if(fallingPipesProps.isTriggered) {
            return;
        }

        CharacterDialogue.Instance.Play(CharacterDialogue.MARK_EXCLAMATION, 2);

        // The earthquake sound is kept in audioSource so it can be stopped when the last pipes
        // drop, or by Reset.
        audioSource = SoundManager.PlaySFX("ambience_earthquake", false);
        fallingPipesProps.isTriggered = true;
        StartCoroutine("FallingPipes_Falling");
    }

    private IEnumerator FallingPipes_Falling() {
        float delay = 0.3f;

        ParticleSystem.EmissionModule emissionModule = fallingPipesDust.emission;
        emissionModule.enabled = true;

        // Pipes drop 0.3 s apart, each with a light shake. With five pipes the list takes 1.5 s.
        // Then a heavier shake follows, the last pipes fall 0.5 s later, and the dust stops 0.5 s
        // after that.
        for(int i = 0; i < fallingPipes.Count; i++) {
            fallingPipes[i].SensorTriggered();
            camera.Shake(new Vector3(0.03f, 10, 1));
            yield return new WaitForSeconds(delay);
        }

        camera.Shake(new Vector3(0.1f, 1, 0.95f));
        yield return new WaitForSeconds(0.5f);

        if(audioSource) {
            audioSource.Stop();
        }

        lastFallingPipes.SensorTriggered();

        yield return new WaitForSeconds(0.5f);

        emissionModule.enabled = false;
    }

    public void SensorBossGateTriggered() {
        if(bossGateProps.isTriggered) {
            return;
        }

        bossGateProps.isTriggered = true;
        // Closes the left gate and left bound behind the player, leaving only the way forward.
        bossGateLeft.SetActive(true);
        bossBoundLeft.SetActive(true);
        SoundManager.PlaySFX("sfx_gate", false, 0.2f);

        CharacterDialogue.Instance.Play("I have a bad feeling about this", 2f);
    }

    /// <summary>
    /// Holds the camera in cinematic mode while the player celebrates. TimmyCelebrate_Complete is
    /// passed as the callback and undoes both camera changes.
    /// </summary>
    private IEnumerator TimmyCelebrationCo() {
        camera.fixedLookAhead = new Vector3(0.1f, 0, 0);
        camera.StartCinematicMode();

        player.DoCelebration(this.TimmyCelebrate_Complete);
        yield return 0;
    }

    public void TimmyCelebrate_Complete() {
        camera.fixedLookAhead = Vector3.zero;
        camera.StopCinematicMode();

        if(bgmBoss != null) {
            
        }
    }


    public void SensorBossTriggered() {
		if(bossProps.isTriggered) {
			return;
		}

		Debug.Log("BOSS!!");

        bossProps.isTriggered = true;
        bossBoundLeft.SetActive(true);
        bossBoundRight.SetActive(true);
        // The camera looks 7 units ahead while the player is frozen for Boss_PreGame.
        camera.fixedLookAhead = new Vector3(7, 0, 0);

        GameManager.Instance.FreezeCharacter();
        StartCoroutine("Boss_PreGame");
    }


    /// <summary>
    /// Callback handed to PlayCutScene for the boss cutscene. It skips the rest if the cutscene is
    /// still active, stops the current sound, and jumps to Boss_PreGame_End, so a stopped cutscene
    /// still leads into the fight.
    /// </summary>
    private void OnCutSceneStop(CutScene cutScene) {
        if(cutScene.isActive) {
            cutScene.Skip();
        }

        if(audioSource) {
            audioSource.Stop();
        }

        StopCoroutine("Boss_PreGame");
        StartCoroutine("Boss_PreGame_End");
    }

    private IEnumerator Boss_PreGame() {
        camera.StartCinematicMode();
            
        RIPCutSceneManager.Instance.PlayCutScene(cutSceneBoss, OnCutSceneStop);
        // Polls every physics step until the cutscene reports completion.
        while(!cutSceneBoss.isCompleted) {
            yield return new WaitForFixedUpdate();
        }

        isBossAnimation = true;

        // StartCoroutine runs PlayBGMBossCo up to its first yield at once, so bgmBoss is already
        // set when PlaySFX returns a source. The same check in Boss_PreGame_End then doesn't start
        // the music twice.
        if(bgmBoss == null) {
            StartCoroutine("PlayBGMBossCo");
        }

        camera.Shake(new Vector3(0.01f, 5, 1));
        bossEvolvingEffect.SetActive(true);
        bossHuman.SetActive(false);
        bossEvolving.SetActive(true);

        audioSource = SoundManager.PlaySFX(SFXBossEvolve, false);
        // The evolution plays for 5 s in total before the fight setup.
        yield return new WaitForSeconds(4.3f);
        yield return new WaitForSeconds(0.7f);

        StartCoroutine("Boss_PreGame_End");
        yield return null;
    }

    private IEnumerator Boss_PreGame_End() {
        StopCoroutine("Boss_PreGame");

        RIPCutSceneManager.Instance.StopCutScene();

        CharacterDialogue.Instance.Play("What the ...", 2f);

        if(bgmBoss == null) {
            StartCoroutine("PlayBGMBossCo");
        }

        bossHuman.SetActive(false);
        bossEvolving.SetActive(false);
        boss.SetActive(true);
        RIPGUIManager.Instance.GUI.healthBar.Show(true);
        // The bar is set to 0 with false, then to 1 with true, so it starts empty and is raised to
        // full. Each crash in Boss_Game lowers it by a third.
        RIPGUIManager.Instance.GUI.healthBar.SetValue(0, false);
        RIPGUIManager.Instance.GUI.healthBar.SetValue(1, true);
        bossFireBackground.SetActive(true);
        bossFireForeground.SetActive(true);
        iTween.ScaleTo(bossFireForeground, new Vector3(1, 1, 1), 0.3f);
        camera.Shake(new Vector3(0.5f, 0.5f, 1));
        bossEvolvingEffect.SetActive(false);

        yield return new WaitForSeconds(0.2f);

        camera.StopCinematicMode();

        isBossAnimation = false;
       
        StartCoroutine("Boss_Game");

        isBossFirstTime = false;
        yield return null;
    }

    /// <summary>
    /// Plays the intro clip, waits its length, then replaces bgmBoss with the looping main clip.
    /// </summary>
    private IEnumerator PlayBGMBossCo() {
        bgmBoss = SoundManager.PlaySFX(bgmBossPreAudio);
        yield return new WaitForSeconds(bgmBossPreAudio.length);

        bgmBoss = SoundManager.PlaySFX(bgmBossAudio, true);
    }

    private void StopBGMBoss() {
        if(bgmBoss) {
            bgmBoss.Stop();
        }

        bgmBoss = null;
        StopCoroutine("PlayBGMBossCo");
    }

    private IEnumerator Boss_Game() {
        // Each index is one round: the pulses before the charge and the charge speed. Three rounds
        // mean three crashes, which empty the health bar.
        int[] bossPulseCounts = new int[]{7, 4, 2};
        float[] bossSpeeds = new float[]{40f, 40f, 40f};

        int pulseCount;
        float speed;
        float dir = 1;

        isBossMode = true;
        bossBound.SetActive(true);
        bossInitialDistance = Mathf.Abs(boss.transform.position.x - player.transform.position.x);
        bossInitialDistanceY = 0.95f;
       
        for(int step = 0; step < bossPulseCounts.Length; step++) {
            Vector3 newPosition;
            Vector2 destination;

            pulseCount = bossPulseCounts[step];
            speed = bossSpeeds[step];

            // Rounds alternate direction: steps 0 and 2 give dir -1 (charge toward lower x), and
            // step 1 gives dir 1.
            dir = step % 2 == 0 ? -1 : 1;

            Debug.Log("Boss step " + (step + 1));

            camera.fixedLookAhead = new Vector3(-7 * dir, 0, 0);

            // The bound is placed 3 units past the player in the charge direction, and the ruins
            // 3.5 units beyond the bound, flipped to face the boss.
            bossBound.transform.position = player.transform.position;
            bossBound.transform.Translate(new Vector2(3 * dir, 0));

            bossRuins.transform.localScale = new Vector3(dir * -1, 1, 1);
            newPosition = bossRuins.transform.position;
            newPosition.x = bossBound.transform.position.x + 3.5f  * dir;
            bossRuins.transform.position = newPosition;
               
            // After the first round the player is frozen. The boss is placed bossInitialDistance +
            // 6 from the player on the side opposite the charge. It then walks in at 6 units per
            // second until it is bossInitialDistance away.
            if(step > 0) {
                Debug.Log("Come");
                camera.StartCinematicMode();
                GameManager.Instance.FreezeCharacter();

                newPosition = boss.transform.position;
                newPosition.x = player.transform.position.x - dir * (bossInitialDistance + 6);
                newPosition.y = bossProps.initialPosition.y;
                boss.transform.position = newPosition;
                boss.GetComponent<BossMinotaur>().SetScaleX(dir * -1);

                destination.x = player.transform.position.x - dir * bossInitialDistance;

                speed = 6 * dir;

                while((dir > 0) ? boss.transform.position.x < destination.x : boss.transform.position.x > destination.x) {
                    newPosition = boss.transform.position;
                    newPosition.x += speed * Time.deltaTime;
                    boss.transform.position = newPosition;

                    yield return new WaitForFixedUpdate();
                }

                // dir is 1 or -1, and -1 % 2 is -1. So dir 1 turns the player left and dir -1
                // turns them right, toward where the boss walked in.
                if(dir % 2 == 1) {
                    player.FaceLeft();
                } else {
                    player.FaceRight();
                }

                camera.StopCinematicMode();
            }

            Debug.Log("Mirroring");

            // At this moment 2 * offset.x - player.x equals the boss's x, so mirroring starts from
            // where the boss stands.
            bossOffsetPosition = new Vector2((boss.transform.position.x + player.transform.position.x)/2, bossInitialDistanceY);
            GameManager.Instance.CanMove = true;

            isBossMirrorMoving = true;

            // One pulse per second gives 7, 4, then 2 seconds of mirroring before each charge.
            for(int i = 0; i < pulseCount; i++) {
                yield return new WaitForSeconds(1);
                boss.GetComponent<BossMinotaur>().Pulse();
            }

            Debug.Log("Attack!");
            audioSource = SoundManager.PlaySFX(SFXBossStrike);

            isBossMirrorMoving = false;

            // The charge covers 40 units in dir at 40 units per second, so it lasts about one
            // second.
            destination = (Vector2)boss.transform.position + new Vector2(40, 0) * dir;

            speed = dir * bossSpeeds[step];

            bool isCrashed = false;

            while((dir < 0) ? boss.transform.position.x > destination.x : boss.transform.position.x < destination.x) {
                newPosition = boss.transform.position;
                newPosition.x += speed * Time.deltaTime;
                boss.transform.position = newPosition;

                if(!isCrashed) {
                    // The crash fires once per charge, when the boss passes the bound. Round 0
                    // sets the bar to (3-0-1)/3 = 2/3, round 1 to 1/3, and round 2 to 0.
                    if(((dir == -1) && boss.transform.position.x < bossBound.transform.position.x) || ((dir == 1) && boss.transform.position.x > bossBound.transform.position.x)) {
                        bossRuins.Play();

                        isCrashed = true;
                        SoundManager.PlaySFX("sfx_boss_crash");
                        RIPGUIManager.Instance.GUI.healthBar.SetValue((float)(bossPulseCounts.Length - step - 1)/ bossPulseCounts.Length, true);
                        camera.Shake(new Vector3(0.5f, 0.5f, 1f));
                    }
                }

                yield return new WaitForFixedUpdate();
            }

            yield return new WaitForSeconds(1);
        }

        bossBound.SetActive(false);
        bossBoundRight.SetActive(false);

        StartCoroutine("Boss_EndGame");
        StartCoroutine(TimmyCelebrationCo());
    }

	/// <summary>
	/// Hides the boss and health bar, then shrinks the foreground fire to zero height over 0.3 s
	/// before disabling it, mirroring the 0.3 s grow in Boss_PreGame_End.
	/// </summary>
	private IEnumerator Boss_EndGame() {
        boss.SetActive(false);
        camera.fixedLookAhead = Vector3.zero;
		RIPGUIManager.Instance.GUI.healthBar.Hide(true);

        if(bgmBoss != null) {

        }


        bossFireBackground.SetActive(false);
        iTween.ScaleTo(bossFireForeground, new Vector3(1, 0, 1), 0.3f);
        yield return new WaitForSeconds(0.3f);
        bossFireForeground.SetActive(false);

        yield return null;
    }

    /// <summary>
    /// Drops all three arena bounds so the player is no longer penned in.
    /// </summary>
    public void BossTouched() {
		bossBound.SetActive(false);
		bossBoundLeft.SetActive(false);
		bossBoundRight.SetActive(false);
	}

    public void SensorEndTriggered() {
        if(!endProps.isTriggered) {
            endProps.isTriggered = true;
            StartCoroutine("End_Action");
        }
    }

    /// <summary>
    /// Only freezes the character, once per reset via endProps.
    /// </summary>
    private IEnumerator End_Action() {
        GameManager.Instance.FreezeCharacter();

        yield return null;
    }

	public void SensorCutSceneGrimTriggered() {
        SoundManager.PlayConnection("BGM");
		StartCoroutine(CutSceneGrimCo());
	}

	private IEnumerator CutSceneGrimCo() {
        GameManager.Instance.FreezeCharacter();

        // Waits until the frozen player is grounded before the scene starts.
        while(!player.controller.State.IsGrounded) {
            yield return new WaitForFixedUpdate();
        }

        StopBGMBoss();

        camera.StartCinematicMode();
        camera.fixedLookAhead = new Vector3(-2.5f, 0, 0);
		yield return new WaitForSeconds(0.5f);

        Vector2 position = grimReaper.transform.position;
        // The reaper appears 5 units left of the player, and the portal later appears 0.8 units to
        // the left.
        position.x = player.transform.position.x - 5f;
        grimReaper.transform.position = position;
        grimReaper.SetActive(true);

        yield return new WaitForSeconds(0.2f);
        CharacterDialogue.Instance.Play(CharacterDialogue.MARK_EXCLAMATION, 1.1f);
        yield return new WaitForSeconds(0.2f);

        player.FaceLeft();

        RIPCutSceneManager.Instance.PlayCutScene(cutSceneGrim);
		while(!cutSceneGrim.isCompleted) {
			yield return new WaitForFixedUpdate();
		}

        RIPCutSceneManager.Instance.StopCutScene();

        // The memo is recorded before the portal opens and the level finishes.
        levelManager.CollectMemo("level1d");

        warpPortal.transform.localScale = new Vector3(0, 0, 1);
        warpPortal.SetActive(true);

        position = warpPortal.transform.position;
        position.x = player.transform.position.x - 0.8f;
        warpPortal.transform.position = position;         

        SoundManager.PlaySFX("sfx_warpportal_appear");
        // The portal grows from zero to full scale over 2 s with an elastic ease; the 2 s wait
        // below matches it.
        iTween.ScaleTo(warpPortal, iTween.Hash("time", 2f, "scale", new Vector3(1, 1, 1), "easetype", iTween.EaseType.easeOutElastic));
       

        camera.fixedLookAhead = Vector3.zero;

        yield return new WaitForSeconds(2f);
        SoundManager.PlaySFX("sfx_warpportal_suck");
        // Waits however long DoWarpedAnimation reports, then finishes the level and loads
        // SceneEnding.
        yield return new WaitForSeconds(player.DoWarpedAnimation());

        camera.StopCinematicMode();
        LevelManager.Instance.GetComponent<Level>().FinishLevel();
        RIPLevelManager.InstanceRIP.GotoLevel( "SceneEnding", 2f );

		SoundManager.PlaySFX("sfx_finish_level");
	}
}
