using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A path of points for a MovingObstacle: the points are this object's children in order.
/// Positions are read in world space and the path runs straight from point to point.
/// </summary>
public class ObstaclePath : MonoBehaviour {
    #region Fields

    private List<Vector3> _positions;
    private List<float> _lengths;
    private float _distance;

    #endregion

    #region Properties

    /// <summary>
    /// The first point of the path (this object's position when it has no points).
    /// </summary>
    public Vector3 initialPosition {
        get {
            Build();
            return _positions.Count > 0 ? _positions[0] : transform.position;
        }
    }

    /// <summary>
    /// Total length of the path, the sum of its segments.
    /// </summary>
    public float distance {
        get {
            Build();
            return _distance;
        }
    }

    #endregion

    #region Functions

    /// <summary>
    /// Reads the points again, so the path follows them if they were moved.
    /// </summary>
    public void Reset() {
        _positions = null;
        Build();
    }

    /// <summary>
    /// Position at fraction t (clamped to 0..1) of the path's length: 0 is the first point, 1 the
    /// last, 0.5 the point halfway along the whole path.
    /// </summary>
    public Vector3 GetPosition(float t) {
        Build();
        if (_positions.Count == 0) {
            return transform.position;
        }
        t = Mathf.Clamp01(t);
        float remaining = t * _distance;
        for (int i = 0; i < _lengths.Count; i++) {
            float length = _lengths[i];
            if (remaining <= length) {
                if (length <= Mathf.Epsilon) {
                    return _positions[i + 1];
                }
                return Vector3.Lerp(_positions[i], _positions[i + 1], remaining / length);
            }
            remaining -= length;
        }
        return _positions[_positions.Count - 1];
    }

    private void Build() {
        if (_positions != null) {
            return;
        }
        _positions = new List<Vector3>();
        _lengths = new List<float>();
        _distance = 0f;

        for (int i = 0; i < transform.childCount; i++) {
            _positions.Add(transform.GetChild(i).position);
        }

        for (int i = 1; i < _positions.Count; i++) {
            float length = Vector2.Distance(_positions[i - 1], _positions[i]);
            _lengths.Add(length);
            _distance += length;
        }
    }

    #endregion
}
