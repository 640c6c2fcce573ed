/*
 * Pop-up notices for a level, a memento and a memo. Awake spawns one instance of each prefab into
 * its container child and reuses it for every call. Each Growl method starts a coroutine that
 * waits the optional delay, shows the notice and hides it after a fixed time: 6 s for levels, 5 s
 * otherwise. HideAllGrowl stops these coroutines and hides all three notices.
 */
using UnityEngine;
using System.Collections;
using MoreMountains.CorgiEngine;

public class ScreenGrowl : RIPGUI {
	public GrowlLevel growlLevelPrefab;
	public GrowlMemento growlMementoPrefab;
	public GrowlMemo growlMemoPrefab;
	
	[HideInInspector]
	public GrowlLevel growlLevel;
	[HideInInspector]
	public GrowlMemento growlMemento;
	[HideInInspector]
	public GrowlMemo growlMemo;

	private Coroutine growlMementoCo;
	private Coroutine growlMemoCo;
	
	private void Awake () {
		growlLevel = growlLevelPrefab.Spawn(transform.FindChild("containerGrowlLevel"), new Vector3(0, 0, 10));
		growlMemento = growlMementoPrefab.Spawn(transform.FindChild("containerGrowlMemento"), new Vector3(0, 0, 10));
		growlMemo = growlMemoPrefab.Spawn(transform.FindChild("containerGrowlMemo"), new Vector3(0, 0, 10));
	}
	
	private void Start () {
	
	}
	
	private void Update () {
	
	}
	
	/// <summary>
	/// The coroutine is not stored, so only HideAllGrowl can cut a level notice short.
	/// </summary>
	public void GrowlLevel (LevelData level, float delay = 0) {
		StartCoroutine(GrowlLevelCo(level, delay));
	}
	
	private System.Collections.IEnumerator GrowlLevelCo (LevelData level, float delay = 0) {
		if (delay > 0) {
			yield return new WaitForSeconds(delay);
		}

		growlLevel.Show(level);
		yield return new WaitForSeconds(6f);
		growlLevel.Hide();
		yield return null;
	}

	public void GrowlMemento (MementoData memento, float delay = 0) {
		// Each call overwrites the stored coroutine, so HideGrowlMemento stops only the most
		// recent one. An earlier coroutine still hides the shared notice when its time runs out.
		growlMementoCo = StartCoroutine(GrowlMementoCo(memento, delay));
	}

	private System.Collections.IEnumerator GrowlMementoCo (MementoData memento, float delay = 0) {
		if (delay > 0) {
			yield return new WaitForSeconds(delay);
		}
		
		growlMemento.Show(memento);
		yield return new WaitForSeconds(5f);
		growlMemento.Hide();
		yield return null;
	}

	public void HideGrowlMemento () {
		if (growlMementoCo != null) {
			StopCoroutine(growlMementoCo);
		}
		growlMemento.Hide();
	}

	public void GrowlMemo (MemoData memo, float delay = 0) {
		growlMemoCo = StartCoroutine(GrowlMemoCo(memo, delay));
	}
	
	private System.Collections.IEnumerator GrowlMemoCo (MemoData memo, float delay = 0) {
		if (delay > 0) {
			yield return new WaitForSeconds(delay);
		}
		
		growlMemo.Show();
		yield return new WaitForSeconds(5f);
		growlMemo.Hide();
		Debug.Log("hide!");
		yield return null;
	}
	
	public void HideGrowlMemo () {
		if (growlMemoCo != null) {
			StopCoroutine(growlMemoCo);
		}
		growlMemo.Hide();
	}

	public void HideAllGrowl () {
		StopAllCoroutines();
		growlLevel.Hide();
		growlMemento.Hide();
		growlMemo.Hide();
	}
}
