/*
 * A short melee hit, spawned as a child of its owner. For 0.3 s it checks a one-unit sphere each
 * frame and hits balls and characters other than the owner, skipping triggers; then it restores
 * the owner's texture and destroys itself. Start shows the spin texture and turns the particles by
 * pi when facing left.
 */
using UnityEngine;

public class SpinAttack : Attack {
	float _pushForce = 100;

	float _timer = 0.3f;

	public GameObject _hitFx, _ballHitFx;
	
	void Start () {
		_owner.SetTexture(_owner._texSpinAttack);
		if(_owner._facing < 0) {
			particleSystem.startRotation = Mathf.PI;
		}
	}
	
	void Update () {
		_timer -= Time.deltaTime;
		if(_timer > 0) {
			Collider[] colliders = Physics.OverlapSphere(transform.position, 1);
			foreach(Collider collider in colliders) {
				if(collider.gameObject != _owner.gameObject && !collider.isTrigger && !CheckAfflicted(collider.gameObject)) {
					// The push follows facing and the negated vertical axis, normalized. Example:
					// facing right with no vertical input gives (1, 0, 0).
					Vector3 pushDir = Vector3.Normalize(new Vector3(_owner._facing, -Input.GetAxis("Vertical "+_owner._ownerId), 0));
					if(collider.GetComponent<Ball>() || collider.GetComponent<Character>()) {
						// A ball gets all its pulls cancelled and a force of 100. A character
						// takes 15 damage, a 0.3 s stun and a knockback of 10. Each object hit is
						// then recorded with AddAfflicted.
						if(collider.GetComponent<Ball>()) {
							collider.GetComponent<Ball>().CancelAll();
							collider.GetComponent<Ball>().PlayBounce();
							collider.rigidbody.AddForce(pushDir * _pushForce);
							GameObject.Instantiate(_ballHitFx, collider.transform.position, Quaternion.identity);
						}
						if(collider.GetComponent<Character>()) {
							collider.GetComponent<Character>().Damage(15);
							collider.GetComponent<Character>().Stun(0.3f);
							collider.GetComponent<Character>().AddForce(pushDir*(_pushForce/10));
							GameObject.Instantiate(_hitFx, collider.transform.position, Quaternion.identity);
						}
						AddAfflicted(collider.gameObject);
					}
				}
			}
		}
		else {
			_owner.ResetTexture();
			Destroy(gameObject);
		}
	}
}
