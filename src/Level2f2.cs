/*
 * Runs a level's grim reaper cutscene, keeping the reaper and a warp portal hidden until it plays.
 * A sensor calls SensorCutSceneGrimTriggered, which starts one coroutine: freeze the player and
 * wait for landing, show the reaper ahead, play the cutscene until it completes, collect a memo,
 * grow a portal, then warp, finish the level and load the ending scene.
 */
using MoreMountains.CorgiEngine;
using UnityEngine;
using System.Collections;

public class Level2f2 : Level
{
    [Header("Level 2f2")]
    public LevelLimits levelBound1;

    [Header("Cutscenes")]
    public CutScene cutSceneGrim;
    public GameObject grimReaper;
    public GameObject warpPortal;
	
	public override void Awake ()
	{
		base.Awake ();
	}

    public override void Start()
    {
		base.Start ();

        // Start calls Reset, so both objects begin inactive.
        Reset();
    }
	
	public override void Reset()
    {
        base.Reset();
		
        grimReaper.SetActive(false);
        warpPortal.SetActive(false);
    }
	
	// Update is called once per frame
	public override void Update () 
    {
        base.Update();
	}

    public void SensorCutSceneGrimTriggered()
    {
        StartCoroutine(CutSceneGrimCo());
    }

    IEnumerator CutSceneGrimCo()
    {
        GameManager.Instance.FreezeCharacter();
        // Polls each physics step until the player is grounded; if they never land, the cutscene
        // never starts.
        while (!player.controller.State.IsGrounded)
        {
            yield return new WaitForFixedUpdate();
        }

        // Fix camera
        camera.StartCinematicMode();
        camera.fixedLookAhead = new Vector3(2.5f, 0, 0);
        yield return new WaitForSeconds(0.5f);

        // Places the reaper 5 units right of the player at its own height; a player at x=10 puts
        // it at x=15.
        grimReaper.transform.position = new Vector2(player.transform.position.x + 5f, grimReaper.transform.position.y);
        grimReaper.SetActive(true);

        yield return new WaitForSeconds(0.2f);
        CharacterDialogue.Instance.Play(CharacterDialogue.MARK_EXCLAMATION, 1.1f);
        yield return new WaitForSeconds(0.2f);

        // Player face right
        player.FaceRight();

        RIPCutSceneManager.Instance.PlayCutScene(cutSceneGrim);

        // StopCutScene and everything after it wait until the cutscene flags itself completed.
        while (!cutSceneGrim.isCompleted)
        {
            yield return new WaitForFixedUpdate();
        }
        RIPCutSceneManager.Instance.StopCutScene();

		levelManager.CollectMemo ("level2f");

        // Starts at zero width and height so ScaleTo grows it to full size over 2 seconds with an
        // elastic overshoot.
        warpPortal.transform.localScale = new Vector3(0, 0, 1);
        warpPortal.SetActive(true);
        warpPortal.transform.position = new Vector2(player.transform.position.x + 0.8f, warpPortal.transform.position.y);
        SoundManager.PlaySFX("sfx_warpportal_appear");
        iTween.ScaleTo(warpPortal, iTween.Hash(
            "time", 2f,
            "scale", new Vector3(1, 1, 1),
            "easetype", iTween.EaseType.easeOutElastic));

        // Restore camera
        camera.fixedLookAhead = Vector3.zero;
        yield return new WaitForSeconds(2f);

        SoundManager.PlaySFX("sfx_warpportal_suck");
        // The value DoWarpedAnimation returns is used as the wait in seconds before the level
        // finishes.
        yield return new WaitForSeconds(player.DoWarpedAnimation());
        LevelManager.Instance.GetComponent<Level>().FinishLevel();

        RIPLevelManager.InstanceRIP.GotoLevel("SceneEnding", 2f, false, false);
    }
}
