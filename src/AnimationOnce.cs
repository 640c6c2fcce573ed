using UnityEngine;
using System.Collections;

/// <summary>
/// A mark or effect that is hidden until played: Play shows it, plays its animation from the
/// start, and hides it again after its duration. Its own object stays active (so it can be found
/// and run its timing); what is shown and hidden is its visual.
/// </summary>
public class AnimationOnce : MonoBehaviour {

    /// <summary>
    /// The shown part, a child holding the picture and animator, whose default state starts again
    /// whenever it is shown.
    /// </summary>
    public GameObject visual;

    /// <summary>
    /// Seconds the animation lasts; it is hidden after that.
    /// </summary>
    public float duration = 1f;

    public bool isPlaying { get; private set; }

    private void Awake() {
        if (!isPlaying) {
            visual.SetActive(false);
        }
    }

    public void Play() {
        // Started by name so that a replay or StopPlay can stop the running one.
        StopCoroutine("PlayCo");
        StartCoroutine("PlayCo");
    }

    public void StopPlay() {
        StopCoroutine("PlayCo");
        visual.SetActive(false);
        isPlaying = false;
    }

    private IEnumerator PlayCo() {
        isPlaying = true;
        visual.SetActive(true);
        yield return new WaitForSeconds(duration);
        visual.SetActive(false);
        isPlaying = false;
    }
}
