/*
 * Turns the current player's input into stage selection, dialogue and character actions on a world
 * map scene, once per frame. Update first records whether any named joystick is connected. It then
 * waits until the GameManager's player exists, skips everything while the game is paused, and
 * finds the scene's SceneMap if none is set. A Jump press selects the focused stage and ends the
 * frame; otherwise it handles dialogue. The movement and ability calls that follow are skipped
 * when the GameManager disallows movement.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using UnitySampleAssets.CrossPlatformInput;

// You can use this class to extend or implement your own RIPInputManager class.
// By extending, you only need to implement abilities that you need.
public class RIPMapInputManager: RIPInputManager {

    /// <summary>
    /// Can be left empty in the inspector; Update searches the scene for a SceneMap on every frame
    /// while this is still null.
    /// </summary>
    public SceneMap sceneMap;

    //STANDARD UNITY FUNCTIONS
    //------------------------
    
    protected virtual void Start(){
        base.Start();
    }
    
    //Standard Unity
    protected virtual void Update()
    {
        // Check whether it's Gamepad or Keyboard.
        string joystickNames = string.Empty;

        for (int x = 0; x < Input.GetJoystickNames().Length; x++)
            joystickNames += Input.GetJoystickNames()[x];

        // A connected slot with an empty name adds nothing to the string, so only named joysticks
        // switch the type to Gamepad.
        if (joystickNames.Length > 0)
            inputType = InputType.Gamepad;
        else
            inputType = InputType.Keyboard;

        // Make sure control current player only.
        if (_player == null)
        {
            if (GameManager.Instance.Player != null)
            {
                // _player is only set when the player has a CharacterBehavior; without one, this
                // block runs again every frame and reassigns _controller each time.
                if (GameManager.Instance.Player.GetComponent<CharacterBehavior>() != null)
                    _player = GameManager.Instance.Player;

                _controller = GameManager.Instance.Player.GetComponent<CorgiController>();
            }
            else
            {
                return;
            }
        }

        if ( GameManager.Instance.Paused )
        {
            return;
        }

        // There are no maps available ?
        if( sceneMap == null )
        {
            sceneMap = Object.FindObjectOfType<SceneMap>();
        }

        // Jump is ignored for selection while jumping; isFocused is set by
        // SceneMapStage.CharacterIn when the player enters that stage's sensor.
        if ( CrossPlatformInputManager.GetButtonDown("Jump") && !_player.BehaviorState.Jumping && !_player.BehaviorState.DoubleJumping )
        {
            if( sceneMap )
            {
                foreach (var item in sceneMap.stages)
                {
                    if (item && item.isFocused)
                    {
                        sceneMap.Stage_Selected(item);
                        // Returning here keeps the same Jump press from also starting a dialogue
                        // or a jump.
                        return;
                    }
                }
            }
        }

        // Handle dialogue.
        if( _player.BehaviorState.InDialogueZone && _player.BehaviorState.CurrentDialogueZone != null && !_player.BehaviorState.IsDead && 
            _controller.State.IsGrounded && 
            !_player.BehaviorState.Firing &&
            !_player.BehaviorState.Dashing )
        {
            // This runs before the CanMove check, so a dialogue can still start while movement is
            // locked.
            if (CrossPlatformInputManager.GetButtonDown("Jump"))
            {
                _player.BehaviorState.CurrentDialogueZone.StartDialogue();
            }
        }

        // If the player can't move, return
        if (!GameManager.Instance.CanMove)
        {
            return;
        }

        // Movement
        _player.SetHorizontalMove(CrossPlatformInputManager.GetAxis("Horizontal"));
        _player.SetVerticalMove(CrossPlatformInputManager.GetAxis("Vertical"));

        // RunStart is called on every frame the button is held, not only on the press.
        if ( CrossPlatformInputManager.GetButtonDown("Run") || CrossPlatformInputManager.GetButton("Run") )
        {
            _player.RunStart();
        }

        if ( CrossPlatformInputManager.GetButtonUp("Run") )
        {
            _player.RunStop();
        }

        if ( CrossPlatformInputManager.GetButtonDown("Jump") )
        {
            // Inside a dialogue zone, Jump is reserved for dialogue, so no jump starts there.
            if( !_player.BehaviorState.InDialogueZone )
            {
                _player.JumpStart();
            }

        }

        if ( CrossPlatformInputManager.GetButtonUp("Jump") )
        {
            _player.JumpStop();
        }

        if ( CrossPlatformInputManager.GetButtonDown("Dash") )
        {
            _player.Dash();
        }

        // Melee
        if ( _player.GetComponent<CharacterMelee>() != null && CrossPlatformInputManager.GetButtonDown("Melee") )
        {
            _player.GetComponent<CharacterMelee>().Melee();
        }

        // Shoot
        if (_player.GetComponent<CharacterShoot>() != null)
        {
            // The movement axes also go to CharacterShoot, so it gets the same input as movement.
            _player.GetComponent<CharacterShoot>().SetHorizontalMove( CrossPlatformInputManager.GetAxis("Horizontal") );
            _player.GetComponent<CharacterShoot>().SetVerticalMove( CrossPlatformInputManager.GetAxis("Vertical") );

            if ( CrossPlatformInputManager.GetButtonDown("Fire") )
            {
                // On the press frame, GetButton is also true, so both ShootOnce and ShootStart are
                // called.
                _player.GetComponent<CharacterShoot>().ShootOnce();
            }

            if ( CrossPlatformInputManager.GetButton("Fire") )
            {
                _player.GetComponent<CharacterShoot>().ShootStart();
            }

            if ( CrossPlatformInputManager.GetButtonUp("Fire") )
            {
                _player.GetComponent<CharacterShoot>().ShootStop();
            }
        }

        // Jetpack
        if (_player.GetComponent<CharacterJetpack>() != null)
        {
            // Jetpack follows the run pattern: it is started on every held frame and stopped on
            // release.
            if ( CrossPlatformInputManager.GetButtonDown("Jetpack") || CrossPlatformInputManager.GetButton("Jetpack"))
            {
                _player.GetComponent<CharacterJetpack>().JetpackStart();
            }

            if ( CrossPlatformInputManager.GetButtonUp("Jetpack"))
            {
                _player.GetComponent<CharacterJetpack>().JetpackStop();
            }
        }

    }
}
