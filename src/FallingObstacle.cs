/*
 * Drops an obstacle object straight down onto a landing object once its sensor fires, then swaps
 * the two. Awake caches the starting poses of both objects. Reset restores them and reactivates
 * the objects hidden during the fall. SensorTriggered starts the Falling coroutine by name so that
 * Reset can stop it. Falling waits, hides the listed objects and moves the obstacle down with
 * rising speed while spinning or tilting it; it then emits particles, moves any blood splats onto
 * the landing object and shows that object in place of the falling one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;

public class FallingObstacle : Obstacle {
    #region Serialized Fields

    [Header("Falling Obstacles")]
    public GameObject fallenObject;
    public List<ParticleSystem> particles;
    public float fallingSpeed = 20f;
    public float delayBeforeFalling;
    public float fallingRotationSpeedMin;
    public float fallingRotationSpeedMax;
    /// <summary>
    /// Objects deactivated when the fall begins and reactivated by Reset.
    /// </summary>
    public List<GameObject> hiddenObjectsOnFalling;

    [Header("Sounds")]
    public string SFXFalling;
    public string SFXFallen;

    #endregion

    #region Fields

    private Vector2 _fallenObjectInitialPosition;
    private Vector3 _fallenObjectInitialEulerAngles;
    private Vector2 _initialPosition;
    private Vector3 _initialEulerAngles;

    private AudioSource audioSource;

    #endregion

    #region Properties

    #endregion

    #region Functions

    /// <summary>
    /// Caches both objects' starting positions and angles before anything moves them; Reset and
    /// Falling rely on these values, and the landing object's cached position is where the fall
    /// ends.
    /// </summary>
    private new void Awake() {
        if (obstacleObject == null) {
            obstacleObject = transform.GetComponentInChildren<ObstacleObject>();
        }

        if (fallenObject == null) {
            fallenObject = transform.FindChild("fallen_object").gameObject;
        }

        // With nothing assigned, the list is filled with every particle system among the children.
        if (particles.Count == 0) {
            transform.GetComponentsInChildren(particles);
        }
        _initialPosition = obstacleObject.transform.position;
        _fallenObjectInitialPosition = fallenObject.transform.position;
        _initialEulerAngles = obstacleObject.transform.eulerAngles;
        _fallenObjectInitialEulerAngles = fallenObject.transform.eulerAngles;
    }
    private new void Start() {
        this.Reset();
    }
    public override void Reset() {
        base.Reset();
        // Works because SensorTriggered starts the coroutine by its string name; a fall in
        // progress is halted before the poses are restored.
        this.StopCoroutine("Falling");
        this.fallenObject.SetActive(false);
        this.obstacleObject.gameObject.SetActive(true);
        this.obstacleObject.gameObject.transform.position = _initialPosition;
        this.obstacleObject.gameObject.transform.eulerAngles = _initialEulerAngles;
        foreach (GameObject hiddenObject in this.hiddenObjectsOnFalling) {
            hiddenObject.SetActive(true);
        }
    }
    private new void Update() {
    }

    public override void SensorTriggered() {
        if (isTriggered) { return; }
        base.SensorTriggered();
        this.StartCoroutine("Falling");
    }
    public override void ObjectTouched(CharacterBehavior player) {
        base.ObjectTouched(player);
    }

    IEnumerator Falling() {
        yield return new WaitForSeconds(delayBeforeFalling);
        this.audioSource = SoundManager.PlaySFX(SFXFalling);
        foreach (GameObject hiddenObject in this.hiddenObjectsOnFalling) {
            hiddenObject.SetActive(false);
        }
        // The landing object may still carry the previous fall's pose, so it is put back first;
        // its y then sets where this fall stops.
        this.fallenObject.transform.position = this._fallenObjectInitialPosition;
        Vector2 destination = this.fallenObject.transform.position;
        float speed = this.fallingSpeed;
        // Picked once per fall; with both bounds zero it is zero, and the tilt blend below is used
        // instead of spinning.
        float fallingRotationSpeed = Random.Range(fallingRotationSpeedMin, fallingRotationSpeedMax);
        while (this.obstacleObject.transform.position.y > destination.y) {
            Vector2 position = this.obstacleObject.transform.position;
            // Speed is a positive number taken from y while the step stays above the landing
            // point, so the final step snaps exactly onto destination.y.
            if (position.y - speed * Time.deltaTime > destination.y) {
                position.y -= speed * Time.deltaTime;
            } else {
                position.y = destination.y;
            }
            this.obstacleObject.transform.position = position;
            if (Mathf.Abs(fallingRotationSpeed) > Mathf.Epsilon) {
                this.obstacleObject.transform.Rotate(new Vector3(0f, 0f, fallingRotationSpeed * Time.deltaTime));
            } else {
                // Blends from the start angle to the landing object's angle by progress: at the
                // start y the fraction is 1 - 1 = 0, and at the landing y it is 1 - 0 = 1.
                float rotation = Mathf.LerpAngle(this._initialEulerAngles.z, this._fallenObjectInitialEulerAngles.z, 1f - (destination.y - this.obstacleObject.transform.position.y) / (destination.y - this._initialPosition.y));
                this.obstacleObject.transform.eulerAngles = new Vector3(0f, 0f, rotation);
            }
            // Speed grows by half the base speed each second, e.g. 20 becomes 30 after one second
            // of falling.
            speed += 0.5f * this.fallingSpeed * Time.deltaTime;
            yield return 0;
        }
        this.audioSource = SoundManager.PlaySFX(SFXFallen);
        // When spinning was possible, the landing object takes the obstacle's final pose;
        // otherwise it keeps its cached position and angle.
        if (Mathf.Abs(fallingRotationSpeedMin) > Mathf.Epsilon || Mathf.Abs(fallingRotationSpeedMax) > Mathf.Epsilon) {
            this.fallenObject.transform.rotation = this.obstacleObject.transform.rotation;
            this.fallenObject.transform.position = this.obstacleObject.transform.position;
        }
        foreach (ParticleSystem particle in this.particles) {
            particle.Emit(80);
        }
        // Splat blood.
        if (obstacleObject.bloodSplat) {
            // Splats are moved under the landing object so they remain visible once the falling
            // object is deactivated below.
            obstacleObject.bloodSplat.SetSplatParent(this.fallenObject.transform);
        }
        // Show fallen object
        this.fallenObject.SetActive(true);
        this.obstacleObject.gameObject.SetActive(false);
        yield break;
    }
    void OnDrawGizmos() {
        Gizmos.color = Color.yellow;
        if (obstacleObject != null && this.fallenObject != null) {
            Gizmos.DrawLine(this.obstacleObject.transform.position, this.fallenObject.transform.position);
        }
    }

    #endregion
}
