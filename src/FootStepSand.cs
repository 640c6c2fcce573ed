using UnityEngine;

public class FootStepSand : FootStepEffect {

	// On every spawn, since the pool reuses recycled effects and Start runs only once.
	void OnEnable () {

		// Emits a one-off burst of 5 to 11 particles; Random.Range with ints excludes the upper
		// bound.
		base.GetComponentInChildren<ParticleSystem>().Emit(Random.Range(5,12));
		base.Invoke("Destroy", 1.5f);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
