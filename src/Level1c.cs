/*
 * Drives a level stage whose sensors trigger one-time dialogue, a bongo group that crosses the
 * screen and a lift cutscene. Awake records the bongo start positions so Reset can put them back
 * and hide both objects. Reset also clears the one-shot flags, then either plays an intro
 * animation or, past the first checkpoint, allows movement straight away. Each flag stays set
 * until the next Reset, so a sensor's effect runs at most once per attempt.
 */
using UnityEngine;
using System.Collections;
using MoreMountains.CorgiEngine;

public class Level1c : Level {

    #region Attribute
    [Header("Level 1c")]
    public GameObject bongoLead;
    public GameObject bongoTeam;
    private AudioSource audioSource;
    public LiftZombie liftZombro;
    public CutScene cutSceneZombro;


    // Properties
    ObstacleProperties bongoLeadProps = new ObstacleProperties();
    ObstacleProperties bongoTeamProps = new ObstacleProperties();
    ObstacleProperties swtProps = new ObstacleProperties();
    ObstacleProperties chatProps = new ObstacleProperties();
    #endregion

    #region MonoBehavior Callbacks
    public override void Awake() {
        base.Awake();
        // Captured in Awake so Reset can return the bongos after they have moved.
        bongoLeadProps.initialPosition = bongoLead.transform.position;
        bongoTeamProps.initialPosition = bongoTeam.transform.position;
    }
    public override void Start() {
        base.Start();
        if (isFirstTime) {
            isFirstTime = false;
            RIPGUIManager.Instance.screenGrowl.GrowlLevel(levelData, 0.2f);
        }
    }
    public override void Reset() {
        base.Reset();
        //Camera
        camera.fixedLookAhead = Vector2.zero;

        // Bongo Lead
        bongoLeadProps.isTriggered = false;
        bongoLead.transform.position = bongoLeadProps.initialPosition;
        bongoLead.gameObject.SetActive(false);
        // Restores the facing, because BongoTeam_Moving flips the lead to -1 when it turns back.
        bongoLead.transform.localScale = new Vector3(1, 1, 1);
        // Bongo Team
        bongoTeam.transform.position = bongoTeamProps.initialPosition;
        bongoTeam.gameObject.SetActive(false);
        // Stopped by name. This works because SensorBongoTeamTriggered also starts the coroutine
        // with the string overload.
        StopCoroutine("BongoTeam_Moving");

        // SWT, Chat
        swtProps.isTriggered = false;
        chatProps.isTriggered = false;

        if (audioSource) {
            audioSource.Stop();
        }
        if (levelManager == null) {
            levelManager = LevelManager.Instance.GetComponent<RIPLevelManager>();
        }
        // An index of zero or below means no checkpoint has been reached, so the intro plays.
        // Otherwise movement is re-enabled directly.
        if (levelManager.currentCheckPointIndex <= 0) {
            // level 1c animation
            StartCoroutine(StartAnimation());
        }
        else {
            GameManager.Instance.CanMove = true;
        }
    }

    IEnumerator StartAnimation() {
        // Keeps the camera in cinematic mode for 2.5 s in total: 1 s for the raise animation, then
        // 1.5 s matching the dialogue's display time.
        camera.StartCinematicMode();
        if (player == null) {
            player = MoreMountains.CorgiEngine.GameManager.Instance.Player.GetComponent<TimmyCharacter>();
        }
        player.DoRaiseAnimation();
        yield return new WaitForSeconds(1f);
        CharacterDialogue.Instance.Play("Such an extraordinary day in the office", 1.5f);
        yield return new WaitForSeconds(1.5f);
        camera.StopCinematicMode();
    }

    void FixedUpdate() {
    }

    #endregion


    #region Handle Sensors
    public void SensorSWTTriggered() {
        if (!swtProps.isTriggered) {
            swtProps.isTriggered = true;
            CharacterDialogue.Instance.Play(CharacterDialogue.MARK_SWT, 2f);
        }
    }

    public void SensorChatTriggered() {
        if (!chatProps.isTriggered) {
            chatProps.isTriggered = true;

            CharacterDialogue.Instance.Play(
                new string[] { "I know nothing about facing death",
                               "How come nobody ever had death hacks to share?" },
                new float[] { 1.5f, 2.5f });
        }
    }

    public void SensorBongoTeamTriggered() {
        if (!bongoLeadProps.isTriggered) {
            bongoLeadProps.isTriggered = true;
            bongoLead.gameObject.SetActive(true);
            bongoTeam.gameObject.SetActive(true);
            StartCoroutine("BongoTeam_Moving");
        }
    }

    IEnumerator BongoTeam_Moving() {
        float speedLead = 15f;
        float speedTeam = 15f;
        // The loop runs until the team is 100 units right of its start. At 15 units per second
        // that takes about 6.7 s, after which both objects are hidden.
        float destinationX = bongoTeamProps.initialPosition.x + 100;
        while (bongoTeam.transform.position.x < destinationX) {
            bongoTeam.transform.Translate(new Vector2(speedTeam * Time.deltaTime, 0));
            bongoLead.transform.Translate(new Vector2(speedLead * Time.deltaTime, 0));
            // The lead turns back only once. After the flip speedLead is negative, so this check
            // is skipped for the rest of the loop. Example: with the player at x 20, the lead
            // turns once it passes x 31.5.
            if (speedLead > 0) {
                if (bongoLead.transform.position.x > MoreMountains.CorgiEngine.GameManager.Instance.Player.transform.position.x + 11.5f) {
                    speedLead *= -1;
                    bongoLead.transform.localScale = new Vector3(-1, 1, 1);
                }
            }

            yield return 0;
        }
        bongoTeam.gameObject.SetActive(false);
        bongoLead.gameObject.SetActive(false);
    }


    public void SensorZombroTriggered() {
         StartCoroutine(CutSceneZombroCo());
        
    }

    IEnumerator CutSceneZombroCo() {
        GameManager.Instance.FreezeCharacter();
        // Polls every physics step until the character is grounded, so the cinematic starts with
        // the character on the ground.
        while(!player.controller.State.IsGrounded) {
            yield return new WaitForFixedUpdate();
        }

        camera.fixedLookAhead = new Vector2(6, 0);
        CharacterDialogue.Instance.Play(CharacterDialogue.MARK_EXCLAMATION, 1.1f);
        camera.StartCinematicMode();

        // Set to manual so the Open and Close calls here decide when the lift moves.
        liftZombro.isAutomatic = false;
        liftZombro.Open();

        SoundManager.PlaySFX("sfx_lift_ding", false, 0f, float.MaxValue,
                                           float.MaxValue, default(Vector3), null,
                                            SoundDuckingSetting.DoNotDuck);
        // Waits 0.8 s after the ding and the opening before the cutscene starts.
        yield return new WaitForSeconds(0.8f);
        RIPCutSceneManager.Instance.PlayCutScene(cutSceneZombro);

        // The coroutine continues only once isCompleted becomes true. Until then the character
        // stays frozen.
        while (!cutSceneZombro.isCompleted) {
            yield return new WaitForFixedUpdate();
        }

        RIPCutSceneManager.Instance.StopCutScene();

        liftZombro.Close();
        camera.fixedLookAhead = Vector2.zero;
        camera.StopCinematicMode();

        // Movement is restored only after the lift is closed and the camera is reset.
        GameManager.Instance.CanMove = true;
        CharacterDialogue.Instance.Play(CharacterDialogue.MARK_SPEECHLESS, 1.2f);
    }
    #endregion
}
