/*
 * Runs the stage results screen. Awake picks the finished stage from DataManager by
 * Globals.currentStageIndex. Start fills in the snapshots, title and badges, applies this stage's
 * achievements and best time, saves, then starts StartCo. StartCo counts up the figures and
 * reveals the record stamp and new badges, then sets isReady so Update lets the player steer the
 * stamp. Jump approves through Stamp and StampCo and loads SceneMap, while Exit rejects and
 * re-arms input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.CorgiEngine;
using UnitySampleAssets.CrossPlatformInput;

public class SceneEnding : MonoBehaviour
{
	/// <summary>
	/// Gates stamp input and movement in Update. It is set only at the end of StartCo or after a
	/// rejected stamp, and cleared as soon as a stamp starts, so one press gives one stamp.
	/// </summary>
	bool isReady;
    StageData stage;
    List<StageData> stages;
    public GameObject blocker;
    public GameObject controlNote;
    public GameObject resultTitle;
    public TextMesh textTitle;
    public TextMesh textLocation;
    public TextMesh textDeath;
    public TextMesh textTimer;
    /// <summary>
    /// Set in Start when this run beats the stored best time; StartCo reads it to show
    /// stampNewRecord.
    /// </summary>
    public bool isNewRecord;
    public GameObject stampNewRecord;
    public Animator animation;
    public SceneEndingStamp stamp;
    public GameObject stampAnchor;
    public GameObject stampApprove;
    public GameObject stampReject;
    public List<SpriteRenderer> snapshots;
    public SceneEndingBadge badge;
    /// <summary>
    /// Badge i shows stage.achievements[i]. The inspector badge is element 0 and the rest are
    /// spawned copies.
    /// </summary>
    [HideInInspector]
    public List<SceneEndingBadge> badges = new List<SceneEndingBadge>();

    /// <summary>
    /// Resolved here so stage is set before Start reads it; currentStageIndex must index
    /// DataManager.Instance.stages.
    /// </summary>
    void Awake()
    {
        stages = DataManager.Instance.stages;
        stage = stages[Globals.currentStageIndex];
    }
	void Start ()
	{
        if (Globals.currentStageIndex == 1) {
            SoundManager.PlayConnection("OST1");
        } else {
            SoundManager.PlayConnection("BGM");
        }
        
		// Everything StartCo reveals later starts hidden, and the blocker starts active so StartCo
		// can fade it out.
		animation.gameObject.SetActive(false);
		controlNote.SetActive(false);
        resultTitle.SetActive(false);
        stampNewRecord.SetActive(false);
        blocker.SetActive(true);
        
        List<Sprite> snapshotPool = new List<Sprite>();
        for (int i = 0; i < stage.levels.Count; i++) {
            if (stage.levels[i].snapshot != null) {
                snapshotPool.Add(stage.levels[i].snapshot);
            }
        }
        int snapshotIndex = 0;
        // Each pick is removed from the pool, so no sprite repeats. Example: 4 renderers and 3
        // pooled sprites give count 3, three distinct random sprites, and the fourth renderer
        // hidden by the next loop.
        int count = Mathf.Min(snapshots.Count, snapshotPool.Count);
        for (int i = 0; i < count; i++) {
            snapshotIndex = Random.Range(0, snapshotPool.Count);
            snapshots[i].sprite = snapshotPool[snapshotIndex];
            snapshotPool.RemoveAt(snapshotIndex);
        }
        for (int i = count; i < snapshots.Count; i++) {
            snapshots[i].gameObject.SetActive(false);
        }
        
        textTitle.text = "\"" + stage.name + "\"";
        textLocation.text = stage.location;
        textDeath.text = "0";
        textTimer.text = "00:00.000";

        badges = new List<SceneEndingBadge>();
        badges.Add(badge);
        // Starts at 1 because the template fills slot 0. Each copy steps 1.35 to the right and odd
        // slots drop 0.5, giving a zigzag: slot 1 sits at (+1.35, -0.5) and slot 2 at (+2.7, 0).
        for (int i = 1; i < stage.achievements.Count; i++) {
            var badgeClone = badge.Spawn(badge.transform.parent);
            badgeClone.transform.localPosition = new Vector2(badge.transform.localPosition.x + i * 1.35f, badge.transform.localPosition.y + (i % 2 > 0 ? -0.5f : 0));
            badges.Add(badgeClone);
        }
        for (int i = 0; i < stage.achievements.Count; i++) {
            badges[i].achievement = stage.achievements[i];
            badges[i].icon.GetComponent<SpriteRenderer>().sprite = stage.achievements[i].icon;
            // Icons reflect unlock state before this screen's own unlocks below, so an achievement
            // unlocked further down stays hidden here and StartCo reveals it.
            if (stage.achievements[i].isUnlocked) {
                badges[i].icon.SetActive(true);
            } else {
                badges[i].icon.SetActive(false);
            }
        }

        //achievement officescollector antiquities
        List<MementoData> mementos = DataManager.Instance.GetMementosAtStage(Globals.currentStageIndex);
        // An empty list leaves this true and counts as all collected. Only stage indexes 0 and 1
        // map to an achievement; other stages unlock nothing.
        bool allCollected = true;
        for (int i = 0; i < mementos.Count; i++) {
            if (!mementos[i].isUnlocked) {
                allCollected = false;
                break;
            }
        }
        if (allCollected) {
            switch (Globals.currentStageIndex) {
                case 0:
                    DataManager.Instance.UnlockAchievement("officescollector");
                    break;
                case 1:
                    DataManager.Instance.UnlockAchievement("antiquities");
                    break;
            }
        }

        //achievement workaholic thutmose
        List<ObstacleData> obstacles = DataManager.Instance.GetObstaclesAtStage(Globals.currentStageIndex);
        allCollected = true;
        for (int i = 0; i < obstacles.Count; i++) {
            if (!obstacles[i].isUnlocked) {
                allCollected = false;
                break;
            }
        }
        if (allCollected) {
            switch (Globals.currentStageIndex) {
                case 0:
                    DataManager.Instance.UnlockAchievement("workaholic");
                    break;
                case 1:
                    DataManager.Instance.UnlockAchievement("thutmose");
                    break;
            }
        }
        
        //achievement employeeofthemonth isis
        if (Globals.isStageStartedAtBeginning && Globals.numDeath < 10) {
            switch (Globals.currentStageIndex) {
                case 0:
                    DataManager.Instance.UnlockAchievement("employeeofthemonth");
                    break;
                case 1:
                    DataManager.Instance.UnlockAchievement("isis");
                    break;
            }
        }

        if (Globals.isStageStartedAtBeginning) {
            // A bestTime below Mathf.Epsilon means none is stored yet, so any time wins; otherwise
            // only a strictly lower gameTimer replaces it.
            if (stage.bestTime < Mathf.Epsilon || Globals.gameTimer < stage.bestTime) {
                stage.bestTime = Globals.gameTimer;
                isNewRecord = true;            
            }
        }
        
        // Saves once, after the best time and every unlock above have been applied.
        DataManager.Instance.SaveData();

        StartCoroutine(StartCo());
	}
	void Update ()
	{
        if (isReady) {
            if (CrossPlatformInputManager.GetButtonDown("Jump")) {
                controlNote.SetActive(false);
                isReady = false;
                Stamp(true);
            }
            if (CrossPlatformInputManager.GetButtonDown("Exit")) {
                isReady = false;
                Stamp(false);
            }
            
            // At full axis the stamp moves 15 units/s horizontally and 8 vertically, clamped to x
            // in [-4.4, 5.7] and y in [-1.7, 0.8].
            Vector2 p1 = new Vector2(-4.4f,  0.8f);
            Vector2 p2 = new Vector2( 5.7f, -1.7f);
            Vector3 sp = stamp.transform.position;
  			float h = CrossPlatformInputManager.GetAxis("Horizontal");
  			float v = CrossPlatformInputManager.GetAxis("Vertical");
          	sp.x = Mathf.Min(Mathf.Max(sp.x + h * 15 * Time.deltaTime, p1.x), p2.x);
          	sp.y = Mathf.Min(Mathf.Max(sp.y + v *  8 * Time.deltaTime, p2.y), p1.y);
          	stamp.transform.position = sp;
        }

        // Runs every frame, even when not ready, so the stamp's z rotation tracks stampAnchor
        // while iTween moves it too.
        float r = MathUtil.RotationTo(stamp.transform.position.x, stamp.transform.position.y, stampAnchor.transform.position.x, stampAnchor.transform.position.y);
        stamp.transform.eulerAngles = new Vector3(0, 0, r);
	}
    IEnumerator StartCo()
    {
        // Timeline: the blocker fades over 1 s, the animation object appears at 0.5 s, and the
        // title appears at 1.2 s, shrinking from 1.5x to 1x.
        iTween.FadeTo(blocker, 0, 1);
        yield return new WaitForSeconds(0.5f);
        animation.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.7f);
        // show title
        resultTitle.transform.localScale = new Vector2(1.5f, 1.5f);
        resultTitle.gameObject.SetActive(true);
        iTween.ScaleTo(resultTitle.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.05f, "easetype", iTween.EaseType.easeInQuad, "ignoretimescale", true));
        // show stats
        int numSteps = 40;
        int death;
        float seconds;
        string timer;
        // Counts both figures up from 1/40 to the full value, one step per physics step. With 7
        // deaths, step 10 gives 1.75, shown as 2.
        for (int i = 1; i <= numSteps; i++) {
            seconds = (i / (float) numSteps) * Globals.gameTimer;
            death = Mathf.RoundToInt((i / (float) numSteps) * Globals.numDeath);
            textDeath.text = death.ToString();
            System.TimeSpan ts = System.TimeSpan.FromSeconds(seconds);
            // Builds two-digit MM:SS, prefixes HH: once an hour is reached, then appends .mmm. For
            // example, 125.4 s shows 02:05.400 and 3725 s shows 01:02:05.000.
            timer = Mathf.FloorToInt(ts.Minutes / 10) + "" + ts.Minutes % 10 + ":" + Mathf.FloorToInt(ts.Seconds / 10) + "" + ts.Seconds % 10 + "";
            if (ts.TotalMinutes >= 60) {
                timer = Mathf.FloorToInt(ts.Hours / 10) + "" + ts.Hours % 10 + ":" + timer;
            }
            textTimer.text = timer + "." + Mathf.FloorToInt(ts.Milliseconds / 100) + "" + Mathf.FloorToInt((ts.Milliseconds % 100) / 10) + "" + ts.Milliseconds % 10 + "";
            yield return new WaitForFixedUpdate();
        }
        // show new record stamp
        if (isNewRecord) {
            stampNewRecord.SetActive(true);
            stampNewRecord.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            iTween.ScaleTo(stampNewRecord.gameObject, iTween.Hash("time", 0.1f, "scale", new Vector3(1, 1, 1)));
            SoundManager.PlaySFX("sfx_big_thing_fall");
            yield return new WaitForSeconds(0.3f);
        }
        // show obtained achivements badges
        for (int i = 0; i < badges.Count; i++) {
            // An unlocked achievement whose icon Start left hidden was unlocked during this visit.
            // Each such badge pops in with a sound, 0.3 s apart.
            if (badges[i].achievement.isUnlocked && !badges[i].icon.activeSelf) {
                badges[i].icon.SetActive(true);
                badges[i].transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                iTween.ScaleTo(badges[i].gameObject, iTween.Hash("time", 0.1f, "scale", new Vector3(1, 1, 1)));
                SoundManager.PlaySFX("sfx_big_thing_fall");
                yield return new WaitForSeconds(0.3f);
            }
        }
        // Ready for stamp!
        iTween.MoveTo(stamp.gameObject, iTween.Hash("time", 0.6f, "y", -1.7f));
        controlNote.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        isReady = true;
        yield return 0;
    }
    void Stamp(bool isApproved = true)
    {
        StartCoroutine(StampCo(isApproved));
        SoundManager.PlaySFX("sfx_stamp_ending");
    }
    IEnumerator StampCo(bool isApproved = true)
    {
        stamp.Stamp();
        yield return new WaitForSeconds(0.15f);
        // Approval moves stampApprove to the stamp's spot and sends the stamp off toward (-0.94,
        // -7.79); rejection spawns stampReject there and leaves the stamp in place.
        if (isApproved) {
            stampApprove.transform.position = stamp.transform.position;
            yield return new WaitForSeconds(0.15f);
            iTween.MoveTo(stamp.gameObject, iTween.Hash("time", 0.7f, "x", -0.94f, "y", -7.79f));
            yield return new WaitForSeconds(0.8f);
        } else {
            stampReject.Spawn(stamp.transform.position);
            yield return new WaitForSeconds(0.2f);
        }
        if (isApproved) {
            // Advances only if a next stage exists: with 3 stages, index 1 becomes 2 but index 2
            // stays 2. SceneMap loads either way.
            if (Globals.currentStageIndex + 1 <= DataManager.Instance.stages.Count - 1) {
                Globals.currentStageIndex += 1;
            }
            UnityEngine.SceneManagement.SceneManager.LoadScene("SceneMap");
        } else {
            // Rejecting reopens input so the player can stamp again.
            isReady = true;
        }
        yield return null;
    }
}
