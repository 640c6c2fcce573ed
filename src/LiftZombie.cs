using UnityEngine;

/// <summary>
/// The zombie lift's doors, shown by the animator's "isOpen" bool. While automatic the doors open
/// and close on their own (closed for closedDuration, then open for openDuration, and so on); a
/// level's cutscene turns that off and opens and closes them itself.
/// </summary>
public class LiftZombie : MonoBehaviour {

    public bool isAutomatic = true;
    public float openDuration = 3f;
    public float closedDuration = 4f;

    public Animator animator;

    private bool isOpen;
    private float timer;

    void Start() {
        Close();
    }

    void Update() {
        if (!isAutomatic) {
            return;
        }
        timer -= Time.deltaTime;
        if (timer <= 0f) {
            if (isOpen) {
                Close();
            } else {
                Open();
            }
        }
    }

    public void Open() {
        SetOpen(true);
        timer = openDuration;
    }

    public void Close() {
        SetOpen(false);
        timer = closedDuration;
    }

    private void SetOpen(bool open) {
        isOpen = open;
        animator.SetBool("isOpen", open);
    }
}
