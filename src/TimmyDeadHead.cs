using UnityEngine;

/// <summary>
/// The player's flying head, shown on death. RIPLevelManager creates it once, shows it at the
/// player's head and pushes its Rigidbody2D; each time it is shown again it starts at rest.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class TimmyDeadHead : MonoBehaviour {

    private Rigidbody2D body;

    void Awake() {
        body = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Shows or hides the head. Showing it clears the spin and speed left from the last death.
    /// </summary>
    public void SetActive(bool active) {
        if (active) {
            body.velocity = Vector2.zero;
            body.angularVelocity = 0f;
            transform.eulerAngles = Vector3.zero;
        }
        gameObject.SetActive(active);
    }
}
