using UnityEngine;

using UnitySampleAssets.CrossPlatformInput;

/// <summary>
/// Data screen that always opens on its first panel.
/// </summary>
public class ScreenData : RIPGUITabs {

    // Use this for initialization
    void Awake() {

    }

    // Use this for initialization
    void Start () {
	}

    // Update is called once per frame
    public override void Update () {
        base.Update();
    }

    public override void Show () {

        base.Show();
        ChangePanel(0);
    }
}
