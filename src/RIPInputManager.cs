/*
 * Each frame, reads input through the cross-platform input manager and routes it to the player
 * character. The player and its controller sit in static fields, filled in Start or later in
 * Update once the game manager has a player; until then no input is handled. The order of checks
 * matters: input type detection, the pause gate, stage selection on a map scene, cut scene advance
 * or stop, pause and data screens, dialogue, then, only while the game manager allows movement,
 * movement, run, jump, dash and the optional melee, shoot and jetpack components.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using UnitySampleAssets.CrossPlatformInput;

public class RIPInputManager : PersistentSingleton<RIPInputManager>
{
    public enum InputType
    {
        Keyboard,
        Gamepad
    }

    [HideInInspector]
    public bool InDialogueZone;

    // PRIVATE STUFF
    protected static CharacterBehavior _player;
    protected static CorgiController _controller;

    [HideInInspector]
    public InputType inputType;

    public bool isMap;
    private SceneMap sceneMap;

    /// <summary>
    /// Initialization
    /// </summary>
    protected virtual void Start()
    {
        InDialogueZone = false;

        if (GameManager.Instance.Player != null)
        {
            _player = GameManager.Instance.Player;

            if (GameManager.Instance.Player.GetComponent<CorgiController>() != null)
            {
                _controller = GameManager.Instance.Player.GetComponent<CorgiController>();
            }
        }
    }

    /// <summary>
    /// Every frame, checks if input is pressed and if relevant triggers the matching events
    /// </summary>
    protected virtual void Update()
    {
        // All joystick names are concatenated, so entries that are empty strings do not count and
        // only a non-empty total switches to Gamepad.
        string joystickNames = string.Empty;
        for (int index = 0; index < Input.GetJoystickNames().Length; index++)
        {
            joystickNames += Input.GetJoystickNames()[index];
        }

        if (joystickNames.Length > 0)
        {
            inputType = InputType.Gamepad;
        }
        else
        {
            inputType = InputType.Keyboard;
        }

        // The player is cached only if it has a CharacterBehavior, but the controller is taken
        // either way; with no player at all the rest of the frame is skipped.
        if (_player == null)
        {
            if (GameManager.Instance.Player != null)
            {
                if (GameManager.Instance.Player.GetComponent<CharacterBehavior>() != null)
                {
                    _player = GameManager.Instance.Player;
                }

                _controller = GameManager.Instance.Player.GetComponent<CorgiController>();
            }
            else
            {
                return;
            }
        }

        // While paused nothing below runs, including the Pause button check, so input here cannot
        // close an open screen.
        if (GameManager.Instance.Paused)
        {
            return;
        }

        // On a map scene, Jump on a focused stage selects it and returns, so that press is not
        // also handled as a jump; it is ignored while the player is mid-jump or double-jumping.
        if (isMap)
        {
            if (sceneMap == null)
            {
                // FindObjectOfType searches the whole scene, so it is only called again while no
                // map has been found.
                sceneMap = FindObjectOfType<SceneMap>();
            }
            if (sceneMap)
            {
                if (CrossPlatformInputManager.GetButtonDown("Jump") && !_player.BehaviorState.Jumping && !_player.BehaviorState.DoubleJumping)
                {
                    foreach (SceneMapStage stage in sceneMap.stages)
                    {
                        if (stage && stage.isFocused)
                        {
                            sceneMap.Stage_Selected(stage);

                            return;
                        }
                    }
                }
            }
        }

        // CUT SCENE
        bool isCutScene = false;
        // isCutScene later keeps Select from also opening the data screen; the Jump press that
        // advances the scene is not consumed and still reaches the dialogue and jump checks below.
        if (RIPCutSceneManager.Instance != null)
        {
            if (RIPCutSceneManager.Instance.isPlaying)
            {
                isCutScene = true;

                if (CrossPlatformInputManager.GetButtonDown("Jump"))
                {
                    RIPCutSceneManager.Instance.CallProceedCutScene();
                    SoundManager.PlaySFX("sfx_ui_click_1");
                }
                else if (CrossPlatformInputManager.GetButtonDown("Select"))
                {
                    // The click sound plays only when the stop call reports true.
                    if (RIPCutSceneManager.Instance.CallOnCutSceneStop())
                    {
                        SoundManager.PlaySFX("sfx_ui_in");
                    }
                }
            }
        }

        // PAUSE
        if (!RIPGUIManager.Instance.screenDead.isShown)
        {
            // Neither screen opens while the death screen is shown, and if Pause and Select are
            // pressed in the same frame only Pause is handled.
            if (CrossPlatformInputManager.GetButtonDown("Pause"))
            {
                ((RIPGameManager)GameManager.Instance).Pause(RIPGameManager.PauseType.Pause);
                SoundManager.PlaySFX("sfx_ui_in");
            }

			// PLAYER DATA
			else if (CrossPlatformInputManager.GetButtonDown ("Select") && !isCutScene)
			{
				((RIPGameManager)GameManager.Instance).Pause(RIPGameManager.PauseType.Data);
				SoundManager.PlaySFX("sfx_ui_in");
                }
        }

        // DIALOGUE
        if (_player.BehaviorState.InDialogueZone && _player.BehaviorState.CurrentDialogueZone != null && !_player.BehaviorState.IsDead
            && _controller.State.IsGrounded && !_player.BehaviorState.Firing && !_player.BehaviorState.Dashing && CrossPlatformInputManager.GetButtonDown("Jump"))
        {
            // Dialogue starts only when the player is grounded, alive and not firing or dashing;
            // the jump start below is skipped inside a dialogue zone, so the same press does not
            // also jump.
            _player.BehaviorState.CurrentDialogueZone.StartDialogue();
        }

        // disable all the inputs if the game manager says we can't move
        if (!GameManager.Instance.CanMove)
        {
            // Menus, cut scenes and dialogue above still respond when movement is blocked; only
            // the character controls below stop.
            return;
        }

        _player.SetHorizontalMove(CrossPlatformInputManager.GetAxis("Horizontal"));
        _player.SetVerticalMove(CrossPlatformInputManager.GetAxis("Vertical"));

        // RunStart is called on every frame the button is held, not only on the press.
        if (CrossPlatformInputManager.GetButtonDown("Run") || CrossPlatformInputManager.GetButton("Run"))
        {
            _player.RunStart();
        }

        if (CrossPlatformInputManager.GetButtonUp("Run"))
        {
            _player.RunStop();
        }

        // Jump starts only on the press frame; JumpStop on release lets the character cut the jump
        // short.
        if (CrossPlatformInputManager.GetButtonDown("Jump") && !_player.BehaviorState.InDialogueZone)
        {
            _player.JumpStart();
        }

        if (CrossPlatformInputManager.GetButtonUp("Jump"))
        {
            _player.JumpStop();
        }

        if (CrossPlatformInputManager.GetButtonDown("Dash"))
        {
            _player.Dash();
        }

        // PLATFORM HANDLING

        if (_player.GetComponent<CharacterMelee>() != null)
        {
            if (CrossPlatformInputManager.GetButtonDown("Melee"))
            {
                _player.GetComponent<CharacterMelee>().Melee();
            }
        }

        if (_player.GetComponent<CharacterShoot>() != null)
        {
            // The shooting component receives the same raw axes as the character.
            _player.GetComponent<CharacterShoot>().SetHorizontalMove(CrossPlatformInputManager.GetAxis("Horizontal"));
            _player.GetComponent<CharacterShoot>().SetVerticalMove(CrossPlatformInputManager.GetAxis("Vertical"));

            // On the press frame both ShootOnce and ShootStart run, since GetButton is also true
            // then; ShootStart then repeats each held frame until release calls ShootStop.
            if (CrossPlatformInputManager.GetButtonDown("Fire"))
            {
                _player.GetComponent<CharacterShoot>().ShootOnce();
            }

            if (CrossPlatformInputManager.GetButton("Fire"))
            {
                _player.GetComponent<CharacterShoot>().ShootStart();
            }

            if (CrossPlatformInputManager.GetButtonUp("Fire"))
            {
                _player.GetComponent<CharacterShoot>().ShootStop();
            }
        }

        if (_player.GetComponent<CharacterJetpack>() != null)
        {
            // Like running, JetpackStart repeats each held frame and JetpackStop runs once on
            // release.
            if (CrossPlatformInputManager.GetButtonDown("Jetpack") || CrossPlatformInputManager.GetButton("Jetpack"))
            {
                _player.GetComponent<CharacterJetpack>().JetpackStart();
            }

            if (CrossPlatformInputManager.GetButtonUp("Jetpack"))
            {
                _player.GetComponent<CharacterJetpack>().JetpackStop();
            }
        }
    }
}
