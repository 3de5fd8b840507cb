/*
 * A trigger zone: when an object with a Ball component enters, it plays a sound and reports _team
 * to the Manager object.
 */
using UnityEngine;

public class Goal : MonoBehaviour {
	public int _team;
	
	Manager _manager;

	public AudioClip _sfxGoal;
	
	void Start () {
		_manager = GameObject.Find("Manager").GetComponent<Manager>();
	}
	
	void Update () {
	
	}
	
	void OnTriggerEnter (Collider collider) {
		if(collider.GetComponent<Ball>()) {
			AudioSource.PlayClipAtPoint(_sfxGoal, transform.position);
			_manager.Score(_team);
		}
	}
}
