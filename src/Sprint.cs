/*
 * Destroys its object 0.75 s after spawning; Character spawns it during a sprint.
 */
using UnityEngine;

public class Sprint : Attack {
	float _timer = 0.75f;
	
	void Start () {
	
	}
	
	void Update () {
		_timer -= Time.deltaTime;
		if(_timer <= 0) {
			Destroy(gameObject);
		}
	}
}
