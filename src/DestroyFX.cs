/*
 * Destroys its own object once its particle system stops playing.
 */
using UnityEngine;

public class DestroyFX : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
		if(!particleSystem.isPlaying) {
			Destroy(gameObject);
		}
	}
}
