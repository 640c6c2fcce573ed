using UnityEngine;

/// <summary>
/// One achievement badge of the stage ending: the achievement it stands for and its icon, which
/// SceneEnding shows once the achievement is unlocked.
/// </summary>
public class SceneEndingBadge : MonoBehaviour {

    public AchievementData achievement;
    public GameObject icon;
}
