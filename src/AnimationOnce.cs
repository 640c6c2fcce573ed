using UnityEngine;
using System.Collections;

/// <summary>
/// A mark or effect that is hidden until played: Play shows it, plays its animation from the
/// start, and hides it again after its duration. Its own object stays active (so it can be found
/// and run its timing); what is shown and hidden is its visual, or else its renderers.
/// </summary>
public class AnimationOnce : MonoBehaviour {

    /// <summary>
    /// The shown part, a child holding the picture and animator. When none is set, the renderers
    /// of this object and its children are switched instead.
    /// </summary>
    public GameObject visual;

    /// <summary>
    /// Played from its start when set; when none is set, the one on the visual or below is used.
    /// </summary>
    public Animator animator;

    /// <summary>
    /// The animator state to play; empty plays the default state, which starts again whenever the
    /// visual is shown.
    /// </summary>
    public string stateName = string.Empty;

    /// <summary>
    /// Seconds the animation lasts; it is hidden after that.
    /// </summary>
    public float duration = 1f;

    public bool isPlaying { get; private set; }

    private void Awake() {
        if (animator == null) {
            animator = visual != null ? visual.GetComponentInChildren<Animator>(true) : GetComponentInChildren<Animator>(true);
        }
        if (!isPlaying) {
            SetShown(false);
        }
    }

    public void Play() {
        // Started by name so that a replay or StopPlay can stop the running one.
        StopCoroutine("PlayCo");
        StartCoroutine("PlayCo");
    }

    public void StopPlay() {
        StopCoroutine("PlayCo");
        SetShown(false);
        isPlaying = false;
    }

    private IEnumerator PlayCo() {
        isPlaying = true;
        SetShown(true);
        if (animator != null && !string.IsNullOrEmpty(stateName)) {
            animator.Play(stateName, 0, 0f);
        }
        yield return new WaitForSeconds(duration);
        SetShown(false);
        isPlaying = false;
    }

    private void SetShown(bool isShown) {
        if (visual != null) {
            visual.SetActive(isShown);
        } else {
            foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true)) {
                renderer.enabled = isShown;
            }
        }
    }
}
