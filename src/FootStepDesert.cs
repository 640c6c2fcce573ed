/*
 * Pooled footprint effect. Each time it is enabled it bursts particles, shows one randomly chosen
 * footprint at a random scale, fades it out after about 1.5 s, and recycles itself through the
 * inherited Destroy 0.1 s later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FootStepDesert : FootStepEffect {
    public List<GameObject> objects;

    private GameObject obj;

    // On every spawn, since the pool reuses recycled effects and Start runs only once.
    private void OnEnable() {
        // The int overload excludes the upper bound, so 5 to 11 particles are emitted.
        GetComponentInChildren<ParticleSystem>().Emit(Random.Range(5, 12));
        int index = Random.Range(0, objects.Count);
        for (int i = 0; i < objects.Count; i++) {
            objects[i].SetActive(i == index);
            if (i == index) {
                float scale = Random.Range(0.9f, 1f);
                obj = objects[i];
                obj.transform.localScale = new Vector3(scale, scale, 1);
                // A zero-time fade restores full opacity, since the previous use faded this
                // footprint out.
                iTween.FadeTo(obj, 1f, 0f);
            }
        }
        StartCoroutine(StartCo());
    }

    private IEnumerator StartCo() {
        yield return new WaitForSeconds(1.51f);
        iTween.FadeTo(obj, 0f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        Invoke("Destroy", 0.1f);
    }

    // Update is called once per frame
    private void Update() {
    }
}
