using UnityEngine;

/// <summary>
/// A slide that reports the end of its animation upward.
/// </summary>
public class CinematicScene : MonoBehaviour {

    // Use this for initialization
    private void Start() {
    }

    // Update is called once per frame
    private void Update() {
    }

    /// <summary>
    /// Forwards the event upward with itself as the argument; a listener is optional.
    /// </summary>
    private void AnimationComplete() {
        SendMessageUpwards("SceneAnimationComplete", this, SendMessageOptions.DontRequireReceiver);
    }
}
