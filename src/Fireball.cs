/*
 * A projectile that Character spawns after setting _owner and _movedir. It moves along _movedir at
 * 14 units per second and is destroyed by its first collision, after spawning a hit effect at the
 * first contact point, playing a sound, and pushing the hit object away from its centre.
 */
using UnityEngine;

public class Fireball : Attack {
	float _pushForce = 100;
	
	float _timer;

	public Vector3 _movedir = Vector3.zero;
	float _speed = 14;
	
	public GameObject _hitFx;
	
	public AudioClip _sfxHit;
	
	void Start () {
	}
	
	void Update () {
		transform.Translate(_movedir * Time.deltaTime * _speed);
	}
	
	void OnCollisionEnter (Collision collision) {
		GameObject.Instantiate(_hitFx, collision.contacts[0].point, Quaternion.identity);
		AudioSource.PlayClipAtPoint(_sfxHit, transform.position);
		
		Vector3 pushDir = Vector3.Normalize(collision.collider.transform.position - gameObject.transform.position);
		// A ball has its attract cancelled and receives a force of 100. A character takes 25
		// damage, a 0.4 s stun and a knockback of about 16.7, which Character fades over one
		// second.
		if(collision.collider.GetComponent<Ball>()) {
			collision.collider.GetComponent<Ball>().CancelAttract();
			collision.collider.GetComponent<Ball>().PlayBounce();
			collision.collider.rigidbody.AddForce(pushDir * _pushForce);
		}
		if(collision.collider.GetComponent<Character>()) {
			collision.collider.GetComponent<Character>().Damage(25);
			collision.collider.GetComponent<Character>().Stun(0.4f);
			collision.collider.GetComponent<Character>().AddForce(pushDir*(_pushForce/6));
		}
		
		Destroy(gameObject);
	}
}
