using UnityEngine;
using MoreMountains.CorgiEngine;

/// <summary>
/// The harmful part of an obstacle: the player entering its trigger is reported to its Obstacle,
/// which kills, and blood is splatted where the player hit it.
/// </summary>
public class ObstacleObject : MonoBehaviour {
    #region Serialized Fields

    [Header("Obstacle Object")]
    // The obstacle this part belongs to; when not set, the first Obstacle on this object or up its
    // parents.
    public Obstacle obstacle;
    // Optional; when not set, the ObstacleBloodSplatBehaviour on this object, if any.
    public ObstacleBloodSplatBehaviour bloodSplat;

    #endregion

    #region Functions

    private void Awake() {
        FindReferences();
    }

    /// <summary>
    /// Back to standby: the splats made on it are cleared.
    /// </summary>
    public void Reset() {
        FindReferences();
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

        FindReferences();

        if (bloodSplat) {
            bloodSplat.SplatBlood(timmy.transform.position);
        }

        if (obstacle != null) {
            obstacle.ObjectTouched(timmy);
        } else {
            Debug.LogError("ObstacleObject " + name + " has no Obstacle");
        }
    }

    private void FindReferences() {
        if (obstacle == null) {
            Transform t = transform;
            while (t != null && obstacle == null) {
                obstacle = t.GetComponent<Obstacle>();
                t = t.parent;
            }
        }
        if (bloodSplat == null) {
            bloodSplat = GetComponent<ObstacleBloodSplatBehaviour>();
        }
    }

    #endregion
}
