using UnityEngine;

/// <summary>
/// The player's body left on death. RIPLevelManager creates it once, places and faces it where the
/// player died, and ShowDie plays its fall; it is hidden again on restart.
/// </summary>
public class TimmyDeadBody : MonoBehaviour {

    public Animator animator;

    public void SetActive(bool active) {
        gameObject.SetActive(active);
    }

    /// <summary>
    /// Plays the fall from its start.
    /// </summary>
    public void ShowDie() {
        animator.Play("die", 0, 0f);
    }
}
