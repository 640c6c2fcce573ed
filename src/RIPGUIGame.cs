/*
 * The in-game HUD, showing the death count, the run and level timers with analogue hands, and the
 * cinematic-mode layout. Each FixedUpdate polls Globals and redraws from it, and SetTimer formats
 * the time text. The start and stop cinematic methods slide the top corner groups out and back.
 */
using UnityEngine;

using UnitySampleAssets.CrossPlatformInput;

public class RIPGUIGame : RIPGUI {

    private int numDeath;

    public HealthBarBoss healthBarPrefab;
    [HideInInspector]
    public HealthBarBoss healthBar;

    public GameObject iconDeath;
    public GameObject timerHand;
    public GameObject timerHandMs;

    bool takingSnapshot;

    public GameObject topLeft;
    public GameObject topRight;

    public TextMesh textDeath;
    public TextMesh textTimer;
    public TextMesh textTimerMs;
    public TextMesh textTimerLevel;
    public TextMesh textTimerLevelMs;

    public GameObject controlNoteSkip;

    // Use this for initialization
    void Awake() {

        // The boss health bar is created once, under this HUD, and starts hidden.
        healthBar = healthBarPrefab.Spawn(this.transform, new Vector3(0, 0, 0));
        healthBar.Hide(false);

        controlNoteSkip.SetActive(false);
    }

    void Start () {
        base.Start();

        // death count
        textDeath.text = numDeath.ToString();
	}
	
	void FixedUpdate () {

        // death count
        if (Globals.numDeath != numDeath) {
            numDeath = Globals.numDeath;

            textDeath.text = numDeath.ToString();

            iTween.ShakeScale(textDeath.gameObject, iTween.Hash("time", 0.8f, "x", 0.05f, "y", 0.05f, "ignoretimescale", true));
            iTween.ShakeScale(iconDeath, iTween.Hash("time", 0.8f, "x", 0.4f, "y", 0.4f, "ignoretimescale", true));
        }

        // timer
        if (Globals.isStageStartedAtBeginning) {
            // On the first level no earlier time exists, so zeros are shown. Later levels show
            // gameTimer - levelTimer, the time spent before the current level, prefixed with "+".
            if (Globals.currentLevelIndex == 0) {
                textTimer.text = "00:00";
                textTimerMs.text = ":000";
            }
            else {
                SetTimer(Globals.gameTimer - Globals.levelTimer, textTimer, textTimerMs);

                textTimer.text = "+" + textTimer.text;
            }
        }
        else {
            // Dashes mean the stage wasn't started from its first level, so no total time is
            // shown.
            textTimer.text = "--:--";
            textTimerMs.text = ":---";
        }

        SetTimer(Globals.levelTimer, textTimerLevel, textTimerLevelMs);

        System.TimeSpan t = System.TimeSpan.FromSeconds(Globals.levelTimer);

        // timer hand
        timerHand.transform.eulerAngles = new Vector3(0, 0, -((t.Seconds + t.Milliseconds / 1000f) * 360f / 60f));
        // The seconds hand turns once per 60 s and the millisecond hand once per second. At
        // levelTimer 15.25 the hands sit at -91.5° and -90°.
        timerHandMs.transform.eulerAngles = new Vector3(0, 0, -(t.Milliseconds * 360f / 1000f));
    }

    /// <summary>
    /// Builds zero-padded digits by integer division and modulo. For example, 125.5 s gives "02:05"
    /// and ".500", and 3725 s gives "01:02:05", because an hours field is added once the total
    /// reaches 60 minutes.
    /// </summary>
    void SetTimer(float duration, TextMesh textTimer, TextMesh textTimerMs) {

        // timer text
        System.TimeSpan t = System.TimeSpan.FromSeconds(duration);

        string timeText = Mathf.FloorToInt(t.Minutes / 10) + string.Empty + t.Minutes % 10 + ":" + Mathf.FloorToInt(t.Seconds / 10) + t.Seconds % 10 + string.Empty;
        if (t.TotalMinutes >= 60) {
            timeText = Mathf.FloorToInt(t.Hours / 10) + string.Empty + t.Hours % 10 + ":" + timeText;
        }
        textTimer.text = timeText;

        textTimerMs.text = "." + Mathf.FloorToInt(t.Milliseconds / 100) + Mathf.FloorToInt(t.Milliseconds % 100 / 10) + t.Milliseconds % 10;
    }

    /// <summary>
    /// Slides the top-left and top-right groups out to local x ±3. A forced call stops their tweens
    /// and jumps there at once.
    /// </summary>
    public void StartCinematicMode(bool isForced = false) {

        if (!isForced) {
            iTween.MoveTo(topLeft, iTween.Hash("time", 0.8f, "x", -3f, "islocal", true));
            iTween.MoveTo(topRight, iTween.Hash("time", 0.8f, "x", 3f, "islocal", true));
        }
        else {
            iTween.Stop(topLeft);
            iTween.Stop(topRight);
            topLeft.transform.localPosition = new Vector2(-3, topLeft.transform.localPosition.y);
            topRight.transform.localPosition = new Vector2(3, topRight.transform.localPosition.y);
        }
    }

    /// <summary>
    /// Reverses StartCinematicMode by returning both groups to local x 0, either tweened or forced.
    /// </summary>
    public void StopCinematicMode(bool isForced = false) {

        if (!isForced) {
            iTween.MoveTo(topLeft, iTween.Hash("time", 0.8f, "x", 0, "islocal", true));
            iTween.MoveTo(topRight, iTween.Hash("time", 0.8f, "x", 0, "islocal", true));
        }
        else {
            iTween.Stop(topLeft);
            iTween.Stop(topRight);
            topLeft.transform.localPosition = new Vector2(0, topLeft.transform.localPosition.y);
            topRight.transform.localPosition = new Vector2(0, topRight.transform.localPosition.y);
        }
    }
}
