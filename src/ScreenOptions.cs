/*
 * Options screen built on RIPGUITabs that opens on the first panel. While it is shown, RB and LB
 * cycle panels with wraparound. With a controller connected, Select or Exit closes it; otherwise
 * Exit closes it and Select steps to the next panel.
 */
using UnityEngine;
using UnitySampleAssets.CrossPlatformInput;

public class ScreenOptions : RIPGUITabs {
	private void Awake () {

	}

	private void Start () {
		ChangePanel(0);
	}

	public override void Update () {
		if (isShown) {
			string controllerString = "";
			// The names are concatenated so that empty entries do not count as a connected
			// controller.
			for (int x = 0; x < Input.GetJoystickNames().Length; x++) {
				controllerString += Input.GetJoystickNames()[x];
			}
			if (controllerString.Length > 0) {
				if (CrossPlatformInputManager.GetButtonDown("Select") || CrossPlatformInputManager.GetButtonDown("Exit")) {
					Hide();
					SoundManager.PlaySFX("sfx_ui_click_2");
				}
			} else {
				if (CrossPlatformInputManager.GetButtonDown("Exit")) {
					Hide();
					SoundManager.PlaySFX("sfx_ui_click_2");
				}

				if (CrossPlatformInputManager.GetButtonDown("Select")) {
					ChangePanel((currentPanelIndex + 1) % panels.Count);
					SoundManager.PlaySFX("sfx_ui_click_1");
				}
			}

			if (CrossPlatformInputManager.GetButtonDown("RB")) {
				ChangePanel((currentPanelIndex + 1) % panels.Count);
				SoundManager.PlaySFX("sfx_ui_click_1");
			}

			if (CrossPlatformInputManager.GetButtonDown("LB")) {
				// Adding panels.Count keeps the result non-negative: with 3 panels, LB from 0
				// gives 2.
				ChangePanel((currentPanelIndex - 1 + panels.Count) % panels.Count);
				SoundManager.PlaySFX("sfx_ui_click_1");
			}
		}		
	}

	public override void Show () {
		base.Show();
	}
}
