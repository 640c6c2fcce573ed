/*
 * Plays the map transition before a level loads. Start selects the current stage and next level on
 * the map. LoadScene waits for the level animation, shows the loading text for 1 s, saves, and
 * loads Globals.nextSceneName asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using MoreMountains.CorgiEngine;

public class SceneLoadingLevel : MonoBehaviour
{
	public List<GameObject> imageLoadings;
    public GameObject textLoading;
    public MapLevels map;

	void Start ()
	{
        textLoading.SetActive(false);
        map.SelectMap(Globals.currentStageIndex, Globals.currentLevelIndex + 1);
        StartCoroutine(LoadScene());
	}
	void Update ()
	{
	}
    IEnumerator LoadScene()
    {
        Debug.Log("Next Level " + Globals.nextSceneName);
        // The start level is clamped at 0, so a currentLevelIndex of -1 animates from 0 to 0. The
        // returned value becomes the wait.
        float delay = map.AnimateLevel(Mathf.Max(Globals.currentLevelIndex, 0), Globals.currentLevelIndex + 1, 2);
        yield return new WaitForSeconds(delay);
        textLoading.SetActive(true);
        yield return new WaitForSeconds(1);
        DataManager.Instance.SaveData();
        Debug.Log("Load Level " + Globals.nextSceneName);
        AsyncOperation async = SceneManager.LoadSceneAsync(Globals.nextSceneName);
        yield return async;
    }
}
