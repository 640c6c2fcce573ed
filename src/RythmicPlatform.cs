using UnityEngine;

/// <summary>
/// A platform that appears and vanishes: Show and Hide activate and deactivate its platform
/// object (solid and drawn only while active). This object itself stays active, so it keeps its
/// place in the level's list.
/// </summary>
public class RythmicPlatform : MonoBehaviour {

    // What appears and vanishes; when not set, this object's first child.
    public GameObject platform;

    void Awake() {
        FindPlatform();
    }

    public void Show() {
        if (FindPlatform()) {
            platform.SetActive(true);
        }
    }

    public void Hide() {
        if (FindPlatform()) {
            platform.SetActive(false);
        }
    }

    private bool FindPlatform() {
        if (platform == null && transform.childCount > 0) {
            platform = transform.GetChild(0).gameObject;
        }
        if (platform == null) {
            Debug.LogError("RythmicPlatform " + name + " has no platform");
            return false;
        }
        return true;
    }
}
