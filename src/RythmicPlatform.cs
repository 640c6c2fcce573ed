using UnityEngine;

/// <summary>
/// A platform that appears and vanishes: Show and Hide activate and deactivate its platform
/// object (solid and drawn only while active). This object itself stays active, so it keeps its
/// place in the level's list.
/// </summary>
public class RythmicPlatform : MonoBehaviour {

    public GameObject platform;

    public void Show() {
        platform.SetActive(true);
    }

    public void Hide() {
        platform.SetActive(false);
    }
}
