/*
 * Drives a boss health bar made of two overlapping bars, each scaled along x to the current value.
 * SetValue cancels any running bar animation. It then either snaps both bars or starts SetValueCo,
 * which moves one bar at once and lets the other catch up as a trailing indicator. Show and Hide
 * slide the whole object with iTween to local y 0 or -2, and Awake hides it instantly so the bar
 * starts lowered.
 */
using UnityEngine;
using System.Collections;

using MoreMountains.CorgiEngine;

public class HealthBarBoss : MonoBehaviour {

    public float _value;

    public float value {
        get
        {
            return _value;
        }
        set
        {
            _value = value;
        }
    }


    public GameObject whiteBar;
    public GameObject redBar;
    

    void Awake ()
    {
        Hide(false);
	}
	
	void Start () {

    }
	

	void Update ()
    {

	}


    /// <summary>
    /// The value is used directly as each bar's x scale, so 0.5 draws the bars at half the width
    /// they have at scale 1.
    /// </summary>
    public void SetValue(float value, bool withAnimation = true)
    {
        this.value = value;

        // Stopping coroutines and tweens first keeps an earlier SetValueCo from stepping the bars
        // toward an older target while this call sets the new one.
        StopAllCoroutines();

        iTween.Stop(whiteBar);
        iTween.Stop(redBar);
        if (withAnimation)
        {
            StartCoroutine(SetValueCo(value));
        }
        else
        {
			whiteBar.transform.localScale = new Vector3(value, 1f, 1f);
			redBar.transform.localScale = new Vector3(value, 1f, 1f);
        }
    }

    IEnumerator SetValueCo(float value)
    {
        // Growth runs at 1 scale unit per second and shrinking at 0.8 per second, so a drop from 1
        // to 0.6 takes about 0.5 seconds.
        float speed = 1f;

        // The red bar's scale is taken as the currently displayed value; an equal value falls to
        // the decrease branch and finishes at once when the white bar already matches.
        if (redBar.transform.localScale.x < value) //  increase value
        {
            // When increasing, the white bar jumps to the target and the red bar grows up to it,
            // with Mathf.Min keeping it from overshooting.
            whiteBar.transform.localScale = new Vector3(value, 1f, 1f);
            while (redBar.transform.localScale.x < value)
            {
                redBar.transform.localScale = new Vector3(Mathf.Min(value, redBar.transform.localScale.x + speed * Time.deltaTime), 1f, 1f);
                yield return new WaitForFixedUpdate();
            }
        }
        else //  decrease
        {
            speed = 0.8f;
            // When decreasing, the red bar snaps down and the white bar shrinks to it, with
            // Mathf.Max keeping it from undershooting.
            redBar.transform.localScale = new Vector3(value, 1f, 1f);
            while (whiteBar.transform.localScale.x > value)
            {
                whiteBar.transform.localScale = new Vector3(Mathf.Max(value, whiteBar.transform.localScale.x - speed * Time.deltaTime), 1f, 1f);
                yield return new WaitForFixedUpdate();
            }
        }


        yield return null;
    }

    public void Show(bool withAnimation = true)
    {
        iTween.Stop(gameObject);
        if (withAnimation)
        {
            iTween.MoveTo(gameObject, iTween.Hash("time", 0.3f, "y", 0f, "islocal", true, "easetype", iTween.EaseType.easeOutBack));
        }
        else
        {
            transform.localPosition = new Vector3(0f, 0f, 0f);
        }
        
    }

    public void Hide(bool withAnimation = true)
    {
        iTween.Stop(gameObject);
        if (withAnimation)
        {
            iTween.MoveTo(gameObject, iTween.Hash("time", 0.3f, "y", -2f, "islocal", true, "easetype", iTween.EaseType.easeInBack));
        }
        else
        {
            transform.localPosition = new Vector3(0f, -2f, 0f);
        }
    }
}
