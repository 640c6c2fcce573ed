/*
 * Shows a loading screen for the scene named in Globals.nextSceneName. Start picks the stage's
 * loading image and a random tip. LoadScene then fades the blocker out over 0.2 s, saves data and
 * loads the next scene asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using MoreMountains.CorgiEngine;

public class SceneLoading : MonoBehaviour
{
    public TextMesh textLoading;
    public TextMesh textProTips;
    int textLoadingCounter = 0;
    public GameObject blocker;
    public List<GameObject> imageLoadings;
    public List<string> proTips;

	void Awake ()
	{
        Time.timeScale = 1;
	}
	void Start ()
	{
        for (int i = 0; i < imageLoadings.Count; i++) {
            // Shows only the image at the current stage index, falling back to image 0 when the
            // index is past the end of the list. Example: with 3 images, stage 5 shows image 0.
            imageLoadings[i].SetActive((i == Globals.currentStageIndex) || (i == 0 && !(Globals.currentStageIndex < imageLoadings.Count)));
        }
        textProTips.text = "pro tips: " + proTips[Random.Range(0, proTips.Count)];
        StartCoroutine(LoadScene());
	}
    IEnumerator LoadScene()
    {
        iTween.FadeTo(blocker, iTween.Hash("alpha", 0f, "time", 0.2f, "ignoretimescale", false));
        Debug.Log("Next " + Globals.nextSceneName);
        yield return new WaitForSeconds(0.2f);
        DataManager.Instance.SaveData();
        AsyncOperation async = SceneManager.LoadSceneAsync(Globals.nextSceneName);
        yield return async;
    }
	void Update ()
	{
	}
    IEnumerator AnimationCo()
    {
        while (true) {
            textLoadingCounter = (textLoadingCounter + 1) % 3;
            if (textLoadingCounter == 0) {
                textLoading.text = "Loading";
            } else {
                textLoading.text = textLoading.text + ".";
            }
            Debug.Log("AnimationCo");
            yield return new WaitForSeconds(300);
        }
    }
}
