using UnityEngine;

public class RandomAnimation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}


	void OnEnable()
	{
		
		Animator animator = GetComponent<Animator>();
		AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo (0);
		// Restart the current layer-0 state at a random point between 0 and 1 on every enable, so
		// copies drift out of step.
		animator.Play(state.fullPathHash,-1,Random.Range(0f,1f));

	}

	
	// Update is called once per frame
	void Update () {
	
	}
}
