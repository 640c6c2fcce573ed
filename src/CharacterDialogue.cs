/*
 * Plays a character's dialogue as timed steps, each either text shown in a balloon or one of four
 * named expression animations. Awake spawns the expressions as children and hides the balloon;
 * Start places the character beside the player. Play calls ResetPlay to stop whatever is running,
 * then starts PlayCo, which walks the texts and durations in step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;

public class CharacterDialogue : MonoBehaviour
{
    [Serializable]
    public class ExpressionData
    {
        public string label;
        public GameObject prefab;
    }

    /// <summary>
    /// Texts equal to these strings play the matching expression instead of appearing in the
    /// balloon.
    /// </summary>
    public const string MARK_CONFUSED = "mark_confused";
    public const string MARK_SWT = "mark_swt";
    public const string MARK_EXCLAMATION = "mark_exclamation";
    public const string MARK_SPEECHLESS = "mark_speechless";

    public CharacterDialogueBalloon balloon;

	[Header("Expression Prefabs")]
	public List<ExpressionData> expressionPrefabs;
    public GameObject expressionConfusedPrefab;
	public GameObject expressionSwtPrefab;
	public GameObject expressionExclamationPrefab;
	public GameObject expressionSpeechlessPrefab;

    [HideInInspector]
    public AnimationOnce expressionConfused;
	[HideInInspector]
    public AnimationOnce expressionSwt;
	[HideInInspector]
    public AnimationOnce expressionExclamation;
	[HideInInspector]
    public AnimationOnce expressionSpeechless;

    public static CharacterDialogue Instance { get; private set; }

    void Awake()
    {
        Instance = this;
        // Each expression is spawned under this transform, then given a fixed local offset that
        // replaces the spawn position; the exclamation sits lower than the other three.
        GameObject exp = expressionConfusedPrefab.Spawn(transform, new Vector3(0.8f, transform.position.y + 0.2f, 0));
        exp.transform.localPosition = new Vector3(0.3f, 1f);
        expressionConfused = exp.GetComponentInChildren<AnimationOnce>();

        exp = expressionSwtPrefab.Spawn(transform, new Vector3(0.8f, transform.position.y + 0.2f, 0));
        exp.transform.localPosition = new Vector3(0.3f, 1f);
        expressionSwt = exp.GetComponentInChildren<AnimationOnce>();

        exp = expressionSpeechlessPrefab.Spawn(transform, new Vector3(0.8f, transform.position.y + 0.2f, 0));
        exp.transform.localPosition = new Vector3(0.3f, 1f);
        expressionSpeechless = exp.GetComponentInChildren<AnimationOnce>();

        exp = expressionExclamationPrefab.Spawn(transform, new Vector3(0.8f, transform.position.y, 0));
        exp.transform.localPosition = new Vector3(0.3f, 0.6f);
        expressionExclamation = exp.GetComponentInChildren<AnimationOnce>();

        balloon.gameObject.SetActive(false);
    }

    void Start()
    {
		// Puts the character 0.5 to the right of the player and 1.05 times the player's vertical
		// scale above it, e.g. 2.1 higher at scale 2.
		transform.position = new Vector2 (GameManager.Instance.Player.transform.position.x+0.5f,GameManager.Instance.Player.transform.position.y+1.05f*GameManager.Instance.Player.transform.localScale.y);
		GetComponent<CharacterFollowingElement> ().Reset();
    }

    void Update()
    {
        
    }

    public void ResetPlay()
    {
        // Halts any running PlayCo, so a new Play replaces the current dialogue instead of running
        // alongside it.
        StopAllCoroutines();
        if (expressionConfused.isPlaying) expressionConfused.StopPlay();
        if (expressionSwt.isPlaying) expressionSwt.StopPlay();
        if (expressionSpeechless.isPlaying) expressionSpeechless.StopPlay();
		if (expressionExclamation.isPlaying) expressionExclamation.StopPlay();

        balloon.gameObject.SetActive(false);
    }

    public void Play(string text, float duration)
    {
        Play(new string[] { text }, new float[] { duration });
    }

    public void Play(string[] texts, float[] durations)
    {
        ResetPlay();
        StartCoroutine(PlayCo(texts, durations));
    }

    IEnumerator PlayCo(string[] texts, float[] durations)
    {
        yield return new WaitForSeconds(0.05f);
        // Extra entries in the longer array are ignored, so three texts with two durations show
        // only the first two. Example: {"mark_confused","Hi"} with {1,2} plays the confused
        // animation, waits 1s, then shows Hi for 2s.
        var len = Mathf.Min(texts.Length, durations.Length);

        for(var i=0;i<len;++i)
        {
            switch (texts[i])
            {
                case MARK_CONFUSED:
                    expressionConfused.Play();
                    break;
                case MARK_EXCLAMATION:
                    expressionExclamation.Play();
                    break;
				case MARK_SWT:
					expressionSwt.Play();
					break;
				case MARK_SPEECHLESS:
					expressionSpeechless.Play();
					break;
				default:
					balloon.SetText(texts[i]);
					// The balloon is scaled from half to full size over 0.2s and only activated
					// after that wait, so the text appears once the tween's time has passed.
					balloon.transform.localScale = new Vector3(0.5f, 0.5f, 1); 
					iTween.ScaleTo(balloon.gameObject,new Vector3(1,1,1),0.2f);
					yield return new WaitForSeconds(0.2f);
					balloon.gameObject.SetActive(true);
					balloon.Show();
					break;
            }
			Debug.Log ("Dialogue : " + texts [i]);
            yield return new WaitForSeconds(durations[i]);
            // Only text steps hide their balloon afterwards; expression animations are left to
            // finish on their own.
            switch (texts[i])
            {
                case MARK_CONFUSED:
				case MARK_EXCLAMATION:
				case MARK_SWT:
				case MARK_SPEECHLESS:
                    break;
                default:
                    balloon.gameObject.SetActive(false);
                    break;
            }
        }
        yield return 0;
    }
}
