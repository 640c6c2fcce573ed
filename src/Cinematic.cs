/*
 * Plays a list of scene objects in order, each for its own duration, with a covering blocker faded
 * in and out between them. Start hides every scene, shows the blocker and starts PlayCo. PlayCo
 * turns each scene on and turns it off before the next one, so the last scene stays visible. At
 * the end it sends CinematicOnComplete up the hierarchy; isPlaying is true only while PlayCo runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using DarkTonic.MasterAudio;

public class Cinematic : MonoBehaviour {
    [System.Serializable]
    public class CinematicScene {
        public GameObject scene;
        public float duration = 5f;
        public bool isCrossFadeToNext = true;
    }

    public bool isPlaying { get; private set; }

    public List<CinematicScene> scenes;

    [HideInInspector] public int currentSceneIndex = 0;

    public GameObject blocker;

    private float blockerInTime  = 0.5f;
    private float blockerTime    = 0.1f;
    private float blockerOutTime = 0.5f;

    private void Start() {
        isPlaying = false;
        for (int i = 0; i < scenes.Count; i++) {
            if (scenes[i].scene != null) {
                scenes[i].scene.SetActive(false);
            }
        }
        blocker.SetActive(true);
        StartCoroutine(PlayCo());
    }

    private IEnumerator PlayCo() {
        isPlaying = true;
        // Starts true so the first scene always fades the blocker out; after that it holds the
        // previous scene's crossfade flag.
        bool isCrossFadeNext = true;
        for (int i = 0; i < scenes.Count; i++) {
            currentSceneIndex = i;
            scenes[i].scene.SetActive(true);
            if (isCrossFadeNext) {
                iTween.FadeTo(blocker, 0f, blockerOutTime);
                yield return new WaitForSeconds(blockerOutTime);
            }
            isCrossFadeNext = scenes[i].isCrossFadeToNext;
            if (isCrossFadeNext) {
                // The fade-in comes out of the scene's duration: a 5 s scene waits 4.5 s, fades in
                // over 0.5 s, then holds the blocker for another 0.1 s.
                yield return new WaitForSeconds(scenes[i].duration- blockerInTime);
                iTween.FadeTo(blocker, 1f, blockerInTime);
                yield return new WaitForSeconds(blockerInTime);
                yield return new WaitForSeconds(blockerTime);
            } else {
                yield return new WaitForSeconds(scenes[i].duration);
            }
            if (i < scenes.Count - 1) {
                scenes[i].scene.SetActive(false);
            }
        }
        SendMessageUpwards("CinematicOnComplete", SendMessageOptions.DontRequireReceiver);
        isPlaying = false;
    }
}
