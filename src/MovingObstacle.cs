/*
 * Moves an obstacle object from a start point to an end point, either along an ObstaclePath or in
 * a straight line to a destination transform. It starts once its sensor fires and every listed
 * prerequisite obstacle has finished. Reset restores the start pose and the chosen standby look.
 * Moving waits out the delay, swaps in the moving object, drives its position and rotation over
 * distance divided by speed, then sets isFinished and applies the finish look. Other obstacles
 * read isFinished as a prerequisite, so chains of obstacles fire in order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;

public class MovingObstacle : Obstacle {
    /// <summary>
    /// Look before moving: visible, hidden, or hidden with standbyOtherObject shown in its place
    /// until movement starts.
    /// </summary>
    public enum StandbyType : int { Normal, Hidden, OtherObject }
    /// <summary>
    /// Look after moving: left in place, hidden, or replaced by finishOtherObject placed at the
    /// final pose.
    /// </summary>
    public enum FinishType : int { Stay, Hidden, OtherObject }

    #region Serialized Fields

    [Header("Moving Obstacles")]
    public float delay;
    [Space(10)]
    public StandbyType standbyType;
    public GameObject standbyOtherObject;
    public GameObject finishOtherObject;
    [Space(10)]
    public Transform destination;
    public ObstaclePath path;
    public float speed;
    public float rotationSpeed;
    public float rotationDirection; // 1 if positve, -1 if negative, 0 if random
    public float rotationSpeedError;
    /// <summary>
    /// Per-instance spin rate picked in Awake and kept across resets.
    /// </summary>
    private float _rotationSpeed;

    [Header("Sounds")]
    public string SFXStartMoving;


    #endregion

    #region Fields

    private Vector2 _initialPosition;
    private Vector3 _initialEulerAngles;
    /// <summary>
    /// Only set when no path is assigned; the path supplies its own positions.
    /// </summary>
    private Vector2 destinationPosition;

    private AudioSource audioSource;
    [HideInInspector]
    public bool isFinished;
    #endregion

    #region Properties
    public FinishType finishType = FinishType.Hidden;
    public List<MovingObstacle> prequisiteFinishedObstacles = new List<MovingObstacle>();
    #endregion

    #region Functions

    private new void Awake() {
        if (obstacleObject == null) {
            obstacleObject = transform.GetComponentInChildren<ObstacleObject>();
        }
        // With a path, the object is first snapped to the path's start so the cached pose matches
        // where moving begins.
        _initialPosition = path != null ? path.initialPosition : obstacleObject.transform.position;
        obstacleObject.transform.position = _initialPosition;
        _initialEulerAngles = obstacleObject.transform.eulerAngles;
        if (path != null) {
        } else {
            destinationPosition = destination.position;
        }
        // Base rate plus random error, then signed by rotationDirection: e.g. rate 90 and error 10
        // give 80 to 100; a direction of -1 makes that -80 to -100, and 0 flips it negative half
        // the time.
        _rotationSpeed = rotationSpeed + Random.Range(-rotationSpeedError, rotationSpeedError);
        if (rotationDirection > 0) {
            _rotationSpeed = Mathf.Abs(_rotationSpeed);
        } else if (rotationDirection < 0) {
            _rotationSpeed = Mathf.Abs(_rotationSpeed) * -1f;
        } else {
            _rotationSpeed = _rotationSpeed * (Random.Range(0, 1f) < 0.5f ? 1 : -1);
        }
    }
    private new void Start() {
        this.Reset();
    }

    public override void Reset() {
        base.Reset();
        if (this.path != null) {
            this.path.Reset();
        }
        // Stops a move in progress; this works because SensorTriggered starts Moving by its string
        // name.
        this.StopCoroutine("Moving");
        // Standby
        switch (this.standbyType) {
            case StandbyType.Normal:
                this.obstacleObject.gameObject.SetActive(true);
                break;
            case StandbyType.Hidden:
                this.obstacleObject.gameObject.SetActive(false);
                break;
            case StandbyType.OtherObject:
                this.obstacleObject.gameObject.SetActive(false);
                if (this.standbyOtherObject != null) {
                    this.standbyOtherObject.SetActive(true);
                }
                break;
        }
        // Finish
        switch (this.finishType) {
            case FinishType.Stay:
                break;
            case FinishType.Hidden:
                // Stay and Hidden need nothing here; the standby switch above already set the
                // object's visibility.
                break;
            case FinishType.OtherObject:
                if (this.finishOtherObject != null) {
                    this.finishOtherObject.SetActive(false);
                }
                break;
        }
        this.isFinished = false;
        this.obstacleObject.transform.position = _initialPosition;
        this.obstacleObject.transform.eulerAngles = _initialEulerAngles;
    }
    private new void Update() {
    }

    public override void SensorTriggered() {
        // An unfinished prerequisite returns before isTriggered is set, so a later sensor call can
        // still start the move; an empty list sets no condition.
        for (int i = 0; i < prequisiteFinishedObstacles.Count; i++) {
            Debug.Log(i + " " + prequisiteFinishedObstacles[i].isFinished);
            if (!prequisiteFinishedObstacles[i].isFinished) {
                return;
            }
        }
        if (isTriggered) { return; }
        base.SensorTriggered();
        this.StartCoroutine("Moving");
    }
    public override void ObjectTouched(CharacterBehavior player) {
        // After finishing, a hidden obstacle does no harm; before finishing, or with a finish that
        // stays or swaps, touching still goes to the base damage handling.
        if (!this.isFinished || this.finishType == FinishType.Stay || this.finishType == FinishType.OtherObject) {
            base.ObjectTouched(player);
        }
    }

    IEnumerator Moving() {
        float delayTimer = 0f;
        // The delay is counted in fixed steps: 0.5 s at a 0.02 s step takes 25 steps.
        while (delayTimer < this.delay) {
            delayTimer += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
        this.audioSource = SoundManager.PlaySFX(SFXStartMoving);
        switch (this.standbyType) {
            case StandbyType.Normal:
                break;
            case StandbyType.Hidden:
                this.obstacleObject.gameObject.SetActive(true);
                break;
            case StandbyType.OtherObject:
                this.obstacleObject.gameObject.SetActive(true);
                if (this.standbyOtherObject != null) {
                    this.standbyOtherObject.SetActive(false);
                }
                break;
        }
        if (path != null) { // Path
            var distance = this.path.distance;
            // E.g. a distance of 10 at speed 5 gives 2 s of movement.
            float timeTotal = distance / speed;
            float time = 0f;
            while (time < timeTotal) {
                // Clamped so the last step lands exactly on progress 1, the path's end.
                time = Mathf.Min(time + Time.deltaTime, timeTotal);
                Vector2 position = path.GetPosition(time / timeTotal);
                this.obstacleObject.transform.position = position;
                // A nonzero rate rotates the object steadily; at zero, the object instead turns
                // toward the finish object's angle, and only when one is assigned.
                if (Mathf.Abs(_rotationSpeed) > Mathf.Epsilon) {
                    this.obstacleObject.transform.Rotate(new Vector3(0f, 0f, _rotationSpeed * Time.deltaTime));
                } else {
                    if (this.finishOtherObject != null) {
                        // On a path the blend follows the progress along it.
                        float rotation = Mathf.LerpAngle(this._initialEulerAngles.z, this.finishOtherObject.transform.eulerAngles.z, time / timeTotal);
                        this.obstacleObject.transform.eulerAngles = new Vector3(0f, 0f, rotation);
                    }
                }
                yield return new WaitForFixedUpdate();
            }
        } else { // Straight wuith speed
            var distance = Vector2.Distance(_initialPosition, destinationPosition);
            float timeTotal = distance / speed;
            float time = 0f;
            while (time < timeTotal) {
                time = Mathf.Min(time + Time.deltaTime, timeTotal);
                // The lerp is unclamped, but time never exceeds timeTotal, so the fraction stays
                // within 0 to 1.
                Vector2 position = Vector2.LerpUnclamped(_initialPosition, destinationPosition, time / timeTotal);
                this.obstacleObject.transform.position = position;
                if (Mathf.Abs(_rotationSpeed) > Mathf.Epsilon) {
                    this.obstacleObject.transform.Rotate(new Vector3(0f, 0f, _rotationSpeed * Time.deltaTime));
                } else {
                    if (this.finishOtherObject != null) {
                        // On a straight line the remaining distance gives the progress: halfway
                        // along 10 units, 1 - 5/10 = 0.5.
                        float rotation = Mathf.LerpAngle(this._initialEulerAngles.z, this.finishOtherObject.transform.eulerAngles.z, 1f - Vector2.Distance(position, destinationPosition) / distance);
                        this.obstacleObject.transform.eulerAngles = new Vector3(0f, 0f, rotation);
                    }
                }
                yield return new WaitForFixedUpdate();
            }
        }
        // Set before the finish look is applied, so obstacles that list this one as a prerequisite
        // can fire from here on.
        this.isFinished = true;
        switch (this.finishType) {
            case FinishType.Stay:
                break;
            case FinishType.Hidden:
                this.obstacleObject.gameObject.SetActive(false);
                break;
            case FinishType.OtherObject:
                this.obstacleObject.gameObject.SetActive(false);
                if (this.finishOtherObject != null) {
                    // The finish object takes the moving object's last pose, and any blood splats
                    // move onto it so they stay visible.
                    this.finishOtherObject.transform.position = this.obstacleObject.transform.position;
                    this.finishOtherObject.transform.rotation = this.obstacleObject.transform.rotation;
                    this.finishOtherObject.SetActive(true);
                    if (obstacleObject.bloodSplat) {
                        this.obstacleObject.bloodSplat.SetSplatParent(this.finishOtherObject.transform);
                    }
                }
                break;
        }
        yield break;
    }
    void OnDrawGizmos() {
        // Scene view guide from the object to its destination, drawn only for straight movement.
        if (destination != null && path == null) {
            Gizmos.color = Color.cyan;
            Gizmos.DrawLine(this.obstacleObject.transform.position, this.destination.transform.position);
        }
    }
    #endregion
}
