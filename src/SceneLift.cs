/*
 * Drives the lift scene. Start fades the blocker out and, after 5 s of lift ambience, starts the
 * cutscene. When the cutscene reports completion, AnimationEnd plays the lift exit, waits 3.5 s,
 * fades the blocker back in over 0.8 s and loads ScenePreLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using MoreMountains.CorgiEngine;

public class SceneLift : MonoBehaviour
{
    public Animator liftAnimator;
    public CutScene cutScene;
    public GameObject blocker;
    public GameObject controlNoteSkip;
    bool isHalted = false;
    
    void Start()
    {
        blocker.SetActive(true);
        iTween.FadeTo(blocker, 0, 1);
        // Resets timeScale to 1 so WaitForSeconds and the fades run even if the previous scene
        // left time paused.
        Time.timeScale = 1;
        controlNoteSkip.SetActive(false);
        StartCoroutine("AnimationStart");
	}
	void OnEnable()
	{
        cutScene.onComplete += CutScene_OnComplete;
	}
	/// <summary>
	/// Pairs with OnEnable so a disabled or destroyed lift is no longer called back by the
	/// cutscene.
	/// </summary>
	void OnDisable()
	{
        cutScene.onComplete -= CutScene_OnComplete;
	}

	private IEnumerator AnimationStart()
	{
        SoundManager.PlaySFX("sfx_ambience_lift_up");
		yield return new WaitForSeconds(5);
		// start cutscene
		cutScene.StartCutScene();
		controlNoteSkip.SetActive(cutScene.isSkippable);
	}

    void Update()
    {
    }
    IEnumerator AnimationEnd()
    {
        liftAnimator.SetBool("is_exit", true);
        SoundManager.PlaySFX("sfx_ambience_lift_up");
        yield return new WaitForSeconds(3.5f);
        blocker.SetActive(true);
        // Start faded the blocker out, so it fades back in to full alpha, covering the lift before
        // the scene change.
        iTween.FadeTo(blocker, 1, 0.8f);
        yield return new WaitForSeconds(0.8f);
        SceneManager.LoadScene("ScenePreLevel");
    }
    private void CutScene_OnComplete()
    {
        StartCoroutine(AnimationEnd());
    }
}
