using UnityEngine;

public class FootStepWater : FootStepEffect {

	// On every spawn, since the pool reuses recycled effects and Start runs only once.
	void OnEnable () {

		// Water emits a denser burst, 20 to 39 particles, for the same 1.5 second lifetime.
		base.GetComponentInChildren<ParticleSystem>().Emit(Random.Range(20, 40));
		base.Invoke("Destroy", 1.5f);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
