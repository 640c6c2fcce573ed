/*
 * Plays one stamp press: Stamp sets the animator's "stamp" bool for 0.1 s and then clears it, so
 * each call triggers a single press.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneEndingStamp : MonoBehaviour
{
    public Animator animator;
    
	void Start () {}
	void Update () {}
    public void Stamp()
    {
        StartCoroutine(StampCo());
    }
    IEnumerator StampCo()
    {
        animator.SetBool("stamp", true);
        yield return new WaitForSeconds(0.1f);
        animator.SetBool("stamp", false);
        yield return null;
    }
}
