/*
 * Keeps an object hidden until the obstacle's sensor fires, then plays a sound and shows it; Reset
 * hides it again.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;

public class HiddenObstacle : Obstacle {
    #region Serialized Fields

    [Header("HiddenObstacle")]
    public GameObject hiddenObject;

    [Header("Sounds")]
    public string SFXShow;

    #endregion

    #region Fields


    private AudioSource audioSource;
    #endregion

    #region Properties

    #endregion

    #region Functions

    private new void Start() {
        this.Reset();
    }
    public override void Reset() {
        base.Reset();
        if (obstacleObject == null) {
            obstacleObject = transform.GetComponentInChildren<ObstacleObject>();
        }
        this.obstacleObject.Reset();

        // Without an assigned object, the obstacle object itself is the one hidden and revealed.
        if (hiddenObject == null) {
            hiddenObject = obstacleObject.gameObject;
        }
        this.hiddenObject.gameObject.SetActive(false);
    }
    private new void Update() {
    }

    public override void SensorTriggered() {
        // Checked before the base call, which sets isTriggered, so the sound plays and the object
        // appears only once per reset.
        if (isTriggered) { return; }
        base.SensorTriggered();
        this.audioSource = SoundManager.PlaySFX(SFXShow);
        this.hiddenObject.gameObject.SetActive(true);
    }
    public override void ObjectTouched(CharacterBehavior player) {
        base.ObjectTouched(player);
    }
    #endregion
}
