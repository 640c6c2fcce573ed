using UnityEngine;
using MoreMountains.CorgiEngine;

/// <summary>
/// The harmful part of an obstacle: the player entering its trigger is reported to its Obstacle,
/// which kills, and blood is splatted where the player hit it.
/// </summary>
public class ObstacleObject : MonoBehaviour {
    #region Serialized Fields

    [Header("Obstacle Object")]
    // The obstacle this part belongs to.
    public Obstacle obstacle;
    // Optional.
    public ObstacleBloodSplatBehaviour bloodSplat;

    #endregion

    #region Functions

    /// <summary>
    /// Back to standby: the splats made on it are cleared.
    /// </summary>
    public void Reset() {
        if (bloodSplat) {
            bloodSplat.Reset();
        }
    }

    public virtual void OnTriggerEnter2D(Collider2D collider) {
        // Only objects that carry a TimmyCharacter and are tagged "Player" are hurt.
        TimmyCharacter timmy = collider.GetComponent<TimmyCharacter>();
        if (timmy == null) {
            return;
        }
        if (collider.tag != "Player") {
            return;
        }
        // The remains do not count a second death.
        if (timmy.isKilled) {
            return;
        }

        if (bloodSplat) {
            bloodSplat.SplatBlood(timmy.transform.position);
        }

        obstacle.ObjectTouched(timmy);
    }

    #endregion
}
