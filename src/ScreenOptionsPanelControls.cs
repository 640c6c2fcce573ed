/*
 * Options panel that shows either a gamepad or a keyboard control diagram. Show picks the gamepad
 * when any joystick reports a non-empty name, and the keyboard otherwise. While the panel is
 * shown, left input switches to the gamepad and right input to the keyboard.
 */
using UnityEngine;
using System.Collections.Generic;
using UnitySampleAssets.CrossPlatformInput;

public class ScreenOptionsPanelControls : ScreenDataPanel {
	[Header("Controls")]
	public GameObject keyboard;
	public GameObject gamepad;

	private float inputAxisThreshold = 0.1f;
	/// <summary>
	/// As in the list menu, state remembers the last direction acted on and clears when the stick
	/// returns to rest, so one push switches once.
	/// </summary>
	private string state = string.Empty;
	
	[HideInInspector]
	public List<AchievementData> achievements;
	
	private void Awake () {
		
	}

	private void OnEnable () {
	}

	private void OnDisable () {
	}

	public override void Start () {
		base.Start();
	}
	
	private void Update () {
		if (isShown) {
			bool left = false;
			bool right = false;
			float axisH = CrossPlatformInputManager.GetAxis("Horizontal");
			
			left = (Mathf.Abs(axisH) > inputAxisThreshold && axisH < 0) || Input.GetKeyDown(KeyCode.LeftArrow);
			right = (Mathf.Abs(axisH) > inputAxisThreshold && axisH > 0) || Input.GetKeyDown(KeyCode.RightArrow);

			if (left) {
				if (state != "Left") {
					state = "Left";

					gamepad.SetActive(true);
					keyboard.SetActive(false);
				}
			} else if (right) {
				if (state != "Right") {
					state = "Right";

					gamepad.SetActive(false);
					keyboard.SetActive(true);
				}
			} else {
				state = string.Empty;
			}
		}
	}

	public override void Show () {
		base.Show();

		string controllerString = "";
		for (int x = 0; x < Input.GetJoystickNames().Length; x++) {
			controllerString += Input.GetJoystickNames()[x];
		}
		
		gamepad.SetActive(controllerString.Length > 0);
		keyboard.SetActive(controllerString.Length <= 0);
	}

	public override void Hide () {
		base.Hide();
	}
}
