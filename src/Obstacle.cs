/*
 * Base for obstacles. A sensor calls SensorTriggered, which runs once until Reset clears
 * isTriggered and raises the Triggered event. Contact calls ObjectTouched, which records the death
 * cause, unlocks the obstacle data, counts a death and damages the player. Respawning at a
 * checkpoint resets the obstacle.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;

public class Obstacle : MonoBehaviour, IPlayerRespawnListener {
    #region Serialized Fields

    [Header("Obstacle Data")]
    public ObstacleData obstacleData;

    [Header("Obstacle")]
    public ObstacleObject obstacleObject;
    public bool isTriggered;
    #endregion

    #region Fields

    #endregion

    #region Properties

    public event ObstacleTriggered Triggered;

    #endregion

    #region Functions

    private void Start() {
        this.Reset();
    }
    private void Update() {
    }

    public virtual void Reset() {
        // A missing data asset is logged, and the reset carries on.
        if (this.obstacleData == null) {
            Debug.LogError("obstacleData is NULL");
        }
        if (obstacleObject == null) {
            obstacleObject = transform.GetComponentInChildren<ObstacleObject>();
        }
        this.obstacleObject.Reset();
        this.isTriggered = false;
    }

    public virtual void SensorTriggered() {
        if (this.isTriggered) { return; }
        isTriggered = true;
        // Null when nothing has subscribed to the event.
        if (this.Triggered != null) {
            this.Triggered(this);
        }
    }
    public virtual void ObjectTouched(CharacterBehavior player) {
        if (player.GetComponent<TimmyCharacter>() != null) {
            player.GetComponent<TimmyCharacter>().lastDeathBy = this.obstacleData;
        }
        this.obstacleData.isUnlocked = true;
        DataManager.Instance.numTotalDeaths++;
        // Damage is one more than current health, e.g. 4 against 3.
        player.TakeDamage(player.Health + 1, gameObject);
    }

    /// <summary>
    /// On player respawn in this checkpoint.
    /// </summary>
    /// <param name="checkpoint">Checkpoint.</param>
    /// <param name="player">Player.</param>
    public void onPlayerRespawnInThisCheckpoint(CheckPoint checkpoint, CharacterBehavior player) {
        this.Reset();
    }
    #endregion
}
