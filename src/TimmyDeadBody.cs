using UnityEngine;

/// <summary>
/// The player's body left on death. RIPLevelManager creates it once, places and faces it where the
/// player died, and ShowDie plays its fall; it is hidden again on restart.
/// </summary>
public class TimmyDeadBody : MonoBehaviour {

    // The body's animator; when not set, the first one on this object or its children.
    public Animator animator;

    void Awake() {
        if (animator == null) {
            animator = GetComponentInChildren<Animator>();
        }
    }

    public void SetActive(bool active) {
        gameObject.SetActive(active);
    }

    /// <summary>
    /// Plays the fall from its start.
    /// </summary>
    public void ShowDie() {
        if (animator == null) {
            animator = GetComponentInChildren<Animator>();
        }
        if (animator != null) {
            animator.Play("die", 0, 0f);
        }
    }
}
