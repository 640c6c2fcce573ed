/*
 * Settings panel for fullscreen and vsync. Start reads the current screen and quality state and
 * draws both toggles. Each frame while the panel is shown, vertical input moves the selection
 * arrow through fields, wrapping at both ends, and the Jump button flips the setting of the
 * selected field. SetFieldToggle shows a field's "enabled" or "disabled" child to match its value.
 */
using UnityEngine;
using CI.QuickSave;
using System.Collections.Generic;

using UnitySampleAssets.CrossPlatformInput;

public class ScreenOptionsPanelSettings : ScreenDataPanel
{
		/// <summary>
		/// These values are both the switch cases on currentFieldIndex and indices into fields.
		/// </summary>
		public const int RESOLUTION = -1;
		public const int FULLSCREEN = 0;
		public const int VSYNC = 1;
    /// <summary>
    /// Toggle fields need child objects named "enabled" and "disabled"; every field's y position
    /// places the arrow.
    /// </summary>
    public List<GameObject> fields;
    private int currentFieldIndex;
    public GameObject arrowField;

    /// <summary>
    /// The axis must exceed 0.1 in magnitude to count as a press.
    /// </summary>
    private float inputAxisThreshold = 0.1f;

    /// <summary>
    /// Remembers the last direction so a held stick moves the selection once; it clears when the
    /// axis falls back inside the threshold.
    /// </summary>
    private string stateVertical = string.Empty;
    private string stateHorizontal = string.Empty;

    private bool isFullScreen = true;
    private bool isVSync = true;

    private List<Vector2> resolutions = new List<Vector2>();

    private void Start()
    {
        isFullScreen = Screen.fullScreen;
				


		// Any vSyncCount above 0 counts as on; toggling writes 1 or 0.
		isVSync = QualitySettings.vSyncCount > 0;

        SetFieldToggle(fields[FULLSCREEN], isFullScreen);
		SetFieldToggle(fields[VSYNC], isVSync);
        ChangeFieldIndex(0);
	}

    private void Update()
    {
        if (isShown)
        {
            // Re-read every frame so the fullscreen toggle flips from the actual screen state.
            isFullScreen = Screen.fullScreen;

            bool isUp = false;
            bool isDown = false;
            float axisValue = CrossPlatformInputManager.GetAxis("Vertical");

            isUp = (Mathf.Abs(axisValue) > inputAxisThreshold && axisValue > 0) || Input.GetKeyDown(KeyCode.UpArrow);
            isDown = (Mathf.Abs(axisValue) > inputAxisThreshold && axisValue < 0) || Input.GetKeyDown(KeyCode.DownArrow);

            if (isUp)
            {
                if (stateVertical != "Up")
                {
                    stateVertical = "Up";

                    // Adding fields.Count before the modulo wraps upward, e.g. with 2 fields,
                    // index 0 goes to (0 - 1 + 2) % 2 = 1.
                    ChangeFieldIndex((currentFieldIndex - 1 + fields.Count) % fields.Count);
                }
            }
            else if (isDown)
            {
                if (stateVertical != "Down")
                {
                    stateVertical = "Down";
                    ChangeFieldIndex((currentFieldIndex + 1) % fields.Count);
                }
            }
            else
            {
                stateVertical = string.Empty;
            }


            bool isLeft = false;
            bool isRight = false;
            axisValue = CrossPlatformInputManager.GetAxis("Horizontal");

            isLeft = (Mathf.Abs(axisValue) > inputAxisThreshold && axisValue < 0) || Input.GetKeyDown(KeyCode.LeftArrow);
            isRight = (Mathf.Abs(axisValue) > inputAxisThreshold && axisValue > 0) || Input.GetKeyDown(KeyCode.RightArrow);
            if (isLeft)
            {
                if (stateHorizontal != "Left")
                {
                    stateHorizontal = "Left";

                    
                }
            }
            else if (isRight)
            {
                if (stateHorizontal != "Right")
                {
                    stateHorizontal = "Right";
                    
                }
            }
            else
            {
                stateHorizontal = string.Empty;
            }


            // GetButtonDown is true only in the frame of the press, so holding Jump toggles once.
            bool isAccepted = CrossPlatformInputManager.GetButtonDown("Jump");


            switch (currentFieldIndex)
            {
					case ScreenOptionsPanelSettings.RESOLUTION:
					break;

					case ScreenOptionsPanelSettings.FULLSCREEN:
					if (isAccepted)
					{
						isFullScreen = !isFullScreen;
						SoundManager.PlaySFX("sfx_ui_click_1");
	
						Screen.fullScreen = isFullScreen;
	
						SetFieldToggle(fields[FULLSCREEN], isFullScreen);

						
					}
					break;

    				case ScreenOptionsPanelSettings.VSYNC:
						if (isAccepted)
						{
							isVSync = !isVSync;
							SoundManager.PlaySFX("sfx_ui_click_1");

							QualitySettings.vSyncCount = isVSync ? 1 : 0;

							SetFieldToggle(fields[VSYNC], isVSync);


						}
						break;

			
            }
        }
    }



    public void ChangeFieldIndex(int index)
    {
        currentFieldIndex = index;
        Vector3 arrowPos = arrowField.transform.position;
        // Only y is copied, so the arrow keeps its x and lines up with the selected field.
        arrowPos.y = fields[currentFieldIndex].transform.position.y;
        arrowField.transform.position = arrowPos;
    }

    

    

    void SetFieldToggle(GameObject field, bool value)
    {
        // Both children must exist, or the .gameObject access on a null Find result throws.
        field.transform.Find("enabled").gameObject.SetActive(value);
        field.transform.Find("disabled").gameObject.SetActive(!value);
    }
}
