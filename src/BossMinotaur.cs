using UnityEngine;
using System.Collections;

/// <summary>
/// The boss of level 1d: its facing is the sign of its x scale, and a pulse is a short swell of
/// its scale (by pulseScale, up and back down over pulseTime) that keeps its facing.
/// </summary>
public class BossMinotaur : MonoBehaviour {

    public float pulseScale = 1.2f;
    public float pulseTime = 0.3f;

    // The scale at rest, and the swell applied to it (1 when not pulsing).
    private Vector3 baseScale = Vector3.one;
    private float factor = 1f;
    private bool isPulsing;

    /// <summary>
    /// Sets the x scale, e.g. -1 to face the other way.
    /// </summary>
    public void SetScaleX(float x) {
        if (!isPulsing) {
            baseScale = transform.localScale;
        }
        baseScale.x = x;
        ApplyScale();
    }

    public void Pulse() {
        if (isPulsing) {
            StopAllCoroutines();
        } else {
            baseScale = transform.localScale;
        }
        StartCoroutine(PulseCo());
    }

    private IEnumerator PulseCo() {
        isPulsing = true;
        float half = pulseTime * 0.5f;
        float time = 0f;
        // Linear up during the first half, back down during the second.
        while (time < pulseTime) {
            float f = time < half ? time / half : (pulseTime - time) / half;
            factor = 1f + (pulseScale - 1f) * f;
            ApplyScale();
            yield return null;
            time += Time.deltaTime;
        }
        EndPulse();
    }

    private void EndPulse() {
        factor = 1f;
        ApplyScale();
        isPulsing = false;
    }

    private void ApplyScale() {
        transform.localScale = new Vector3(baseScale.x * factor, baseScale.y * factor, baseScale.z);
    }
}
