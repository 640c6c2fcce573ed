/*
 * A tabbed pause screen. While it is shown, Update reads input to cycle through the panels or
 * close the screen. ChangePanel shows exactly one panel and moves the selected-tab marker onto its
 * tab. currentPanelIndex holds the active tab, starting at -1 before any panel is chosen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnitySampleAssets.CrossPlatformInput;
using MoreMountains.CorgiEngine;

public class RIPGUITabs : RIPGUI {

    public List<RIPGUITabsPanel> panels;
	public GameObject tabSelected;
	public TextMesh tabSelectedText;
    protected int currentPanelIndex = -1;

    private RIPInputManager inputManager;

	// Use this for initialization
	void Awake () {
	}

    void Start() {
	}

    // Update is called once per frame
    public override void Update () {
        base.Update();

        if (isShown) {
            // The input manager is looked up lazily and only once one exists in the scene, so this
            // works before the manager has been created.
            if (inputManager == null && FindObjectsOfType<RIPInputManager>().Length > 0) {
                inputManager = RIPInputManager.Instance;
            }

            for (int i=0; i<panels.Count; i++) {
                // Tab labels are refreshed every frame from each panel's name.
                panels[i].tabText.text = panels[i].name;
            }

            bool useGamepad = false;
            if (inputManager == null) {
                string joystickNames = string.Empty;
                // Without the input manager, a gamepad counts as present when the joystick names
                // joined together are not empty.
                for (int i = 0; i < Input.GetJoystickNames().Length; i++) {
                    joystickNames += Input.GetJoystickNames()[i];
                }
                useGamepad = joystickNames.Length > 0;
            }
            else {
                useGamepad = inputManager.inputType == RIPInputManager.InputType.Gamepad;
            }

            // With a gamepad, Select also closes the screen, so tabs change only with RB and LB.
            // With a keyboard, Select steps to the next tab.
            if (useGamepad) {
                if (CrossPlatformInputManager.GetButtonDown("Select") || CrossPlatformInputManager.GetButtonDown("Exit")) {
                    GameManager.Instance.UnPause();
                    SoundManager.PlaySFX("sfx_ui_in");
                }
            }
            else {
                if (CrossPlatformInputManager.GetButtonDown("Exit")) {
                    GameManager.Instance.UnPause();
                    SoundManager.PlaySFX("sfx_ui_in");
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
                // Adding panels.Count before the modulo keeps the index non-negative. With 4
                // panels, LB from 0 goes to 3, and RB from the starting -1 goes to 0.
                ChangePanel((currentPanelIndex - 1 + panels.Count) % panels.Count);
                SoundManager.PlaySFX("sfx_ui_click_1");
            }
        }
	}

    public void ChangePanel(int index) {

        // Hides every other panel and shows the chosen one in a single pass.
        for (int i=0; i<panels.Count; i++) {
            if (i != index) {
                panels[i].Hide();
            }
            if (i == index) {
                panels[i].Show();
            }
        }

		tabSelectedText.text = panels[index].name;
		Vector3 pos = tabSelected.transform.localPosition;
		// The marker follows the tab's x, limited to between -3.77 and 3.78.
		pos.x = Mathf.Max(Mathf.Min(panels[index].tab.transform.localPosition.x, 3.78f), -3.77f);
		tabSelected.transform.localPosition = pos;

        currentPanelIndex = index;
    }

    public override void Show() {

        base.Show();
    }
}
