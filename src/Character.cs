/*
 * Drives one player's character on the z = 0 plane. Each frame, Update sums gravity, jump, extra
 * fall speed, horizontal input and a decaying knockback into a velocity, scales it by frame time,
 * and passes it to the CharacterController; then it reads the attack buttons. Input names and the
 * spawn tag are suffixed with _ownerId, so two players read separate controls. Spawned attacks
 * receive this character as owner, and they and others call back Damage, Stun, AddForce,
 * SetTexture and ResetTexture. Damage that empties hp calls Respawn, which hides the character
 * until Update's respawn countdown restores it.
 */
using UnityEngine;

public class Character : MonoBehaviour {
	public Texture _texDefault, _texSpinAttack, _texAttract, _texSprint, _texFireball, _texJump;
	public GameObject _dieFx;
	
	/// <summary>
	/// Suffix for input axis, button and spawn tag names. Owner 0 draws its HUD on the left and
	/// faces right after respawn; any other value uses the mirrored side.
	/// </summary>
	public int _ownerId;
	
	CharacterController _controller;
	
	float _charScale = 1;
	
	int _hp = 100, _maxHp = 100;
	/// <summary>
	/// While _respawnTimer is positive, Update does nothing but count it down. Move reads input
	/// only once _stunTimer is below zero, and otherwise counts it down.
	/// </summary>
	float _respawnTimer, _stunTimer;
	
	float _moveSpeed = 7;
	/// <summary>
	/// +1 for right and -1 for left; used as the sign of the sprint, spin and fireball directions.
	/// </summary>
	public int _facing = 1;
	
	/// <summary>
	/// Set by Manager for the pre-round countdown; blocks movement and attacks but not the respawn
	/// countdown.
	/// </summary>
	public bool _disabled;
	
	float _addSpeed;
	/// <summary>
	/// While _addSpeedTimer is positive, Update skips gravity, jump and fall, so a sprint is a flat
	/// horizontal dash.
	/// </summary>
	float _addSpeedTimer, _addSpeedCooldown;
	float _addSpeedDir = 1.0f;
	float _addSpeedCooldownBase = 3.0f;
	float _spinCooldown, _attractCooldown, _fireballCooldown;
	float _fireballCooldownBase = 3.0f;
	bool _fireballPlayed;
	
	public Attack[] _attacks;
	
	Vector3 _gravity = new Vector3(0, -9.81f, 0);
	/// <summary>
	/// Extra downward speed that grows while falling, clamped to _maxFallAdd before the fast-fall
	/// bonus is added.
	/// </summary>
	float _fallAdd, _maxFallAdd = 20;
	/// <summary>
	/// Jump push lasts _jumpTime seconds and fades linearly as _jumpTimer runs down.
	/// </summary>
	float _jumpTime = 1, _jumpTimer;
	float _jumpSpeed = 30;
	bool _jumped, _doubleJumped;
	
	Vector3 _force = Vector3.zero;
	/// <summary>
	/// Knockback set by AddForce and faded by Force over one second.
	/// </summary>
	float _forceTimer;
	
	/// <summary>
	/// Virtual screen size, matching GUISizer's 600 by 450 layout space.
	/// </summary>
	float _guiX = 600f, _guiY = 450f;
	
	public Texture _meterFireball, _meterSprint, _meterHp;
	public Texture _hud;
	
	public AudioClip _sfxAttract, _sfxCharge, _sfxDamaged, _sfxDeath, _sfxFireballShoot, _sfxJump, _sfxJab;
	
	void Start () {
		_controller = GetComponent<CharacterController>();
	}
	
	void Update () {
		if(_respawnTimer > 0) {
			_respawnTimer -= Time.deltaTime;
			if(_respawnTimer <= 0) {
				// Revival: show and re-enable the body, drop leftover knockback, refill hp, and
				// move to the object tagged "Spawn" plus _ownerId.
				gameObject.renderer.enabled = true;
				gameObject.collider.enabled = true;
				_force = Vector3.zero;
				_hp = _maxHp;
				transform.position = GameObject.FindGameObjectWithTag("Spawn"+_ownerId).transform.position;
			}
		}
		else if(!_disabled) {
			Vector3 moveDir = Vector3.zero;
			if(_addSpeedTimer <= 0) {
				moveDir += _gravity;
				moveDir += Jump();
				moveDir += Fall();
			}
			
			moveDir += Move();
			
			moveDir += Force();
			
			// Every part above is in units per second, so scaling once by deltaTime turns the sum
			// into this frame's displacement.
			moveDir *= Time.deltaTime;
			CollisionFlags flags = _controller.Move(moveDir);
			// Touching ground below ends any jump, so the double jump is available again.
			if((flags & CollisionFlags.Below) == CollisionFlags.Below) {
				ResetJump();
			}
			// Collisions can push the controller off the play plane, so z is forced back to 0.
			if(transform.position.z != 0) {
				transform.position = new Vector3(transform.position.x, transform.position.y, 0);
			}
			
			Attacks();
		}
	}
	
	/// <summary>
	/// Example: after one second of falling, _fallAdd is 10, so (0, -10, 0) is added on top of
	/// gravity. Holding the vertical axis past 0.9 adds 3 on that frame; the fireball and spin code
	/// negate this axis for aiming, so positive means down.
	/// </summary>
	Vector3 Fall () {
		if (_controller.velocity.y < 0) {
			_fallAdd = Mathf.Clamp(_fallAdd + Time.deltaTime*10, 0, _maxFallAdd);
			if (Input.GetAxis("Vertical "+_ownerId) > 0.9) {
				_fallAdd += 3f;
			}
		} else if(_fallAdd > 0) {
			_fallAdd = 0;
		}
		return new Vector3(0, -_fallAdd, 0);
	}
	
	/// <summary>
	/// _forceTimer is decremented before scaling, so the push fades linearly to zero. Example:
	/// after AddForce((10, 0, 0)), half a second later the push is about (5, 0, 0).
	/// </summary>
	Vector3 Force () {
		Vector3 forceVector = Vector3.zero;
		if (_forceTimer > 0) {
			_forceTimer -= Time.deltaTime;
			if (_forceTimer > 0) {
				forceVector = _force * _forceTimer;
			}
		}
		return forceVector;
	}
	
	/// <summary>
	/// Replaces any knockback in progress rather than adding to it.
	/// </summary>
	public void AddForce (Vector3 force) {
		_forceTimer = 1.0f;
		_force = force;
		
	}
	
	Vector3 Jump () {
		Vector3 moveVector = Vector3.zero;
		
		// && binds tighter than ||: a press counts on the ground before the first jump, or at any
		// time while the double jump is unused.
		if(!_jumped && _controller.isGrounded || _jumped && !_doubleJumped || !_doubleJumped && !_controller.isGrounded) {
			if(Input.GetButtonDown("Jump "+_ownerId)) {
				_jumpTimer = _jumpTime;
				ResetTexture();
				if(_controller.isGrounded) {
					_jumped = true;
				}
				else {
					_doubleJumped = true;
					// A press in the air uses the double jump and plays the burst particles.
					particleSystem.Play();
				}
				audio.PlayOneShot(_sfxJump);
			}
		}
		
		if(_jumpTimer > 0) {
			_jumpTimer -= Time.deltaTime;
			// Upward speed starts at 30 plus any sprint bonus and falls linearly to zero. Example:
			// 0.5 s after a press it is 15, against gravity's 9.81.
			moveVector += new Vector3(0, _jumpTimer * (_jumpSpeed + _addSpeed), 0);
			if(_jumpTimer <= 0) {
				ResetTexture();
			}
		}
		else if(_controller.isGrounded) {
			if(_jumped || _doubleJumped) {
				_jumped = false;
				_doubleJumped = false;
			}
		}
		
		return moveVector;
	}
	
	/// <summary>
	/// Called on landing and when a sprint starts. The timer is zeroed before ResetTexture, so the
	/// jump texture is not chosen.
	/// </summary>
	void ResetJump () {
		_jumpTimer = 0;
		_jumped = false;
		_doubleJumped = false;
		ResetTexture();
	}
	
	Vector3 Move () {
		if(_addSpeedTimer > 0) {
			_addSpeedTimer -= Time.deltaTime;
			// During the last tenth of a second, each frame multiplies the bonus by the remaining
			// time times 10. Example: with 0.05 s left, it is halved.
			if(_addSpeedTimer < 0.1f) {
				_addSpeed *= _addSpeedTimer*10;
			}
			if(_addSpeedTimer <= 0) {
				ResetTexture();
			}
		}
		
		float moveDir = 0;
		// The axis is snapped to -1, 0 or 1 at a 0.7 threshold. A sprint overrides input with the
		// direction stored at its start, and facing changes only while moving.
		if(_stunTimer < 0) {
			moveDir = Input.GetAxis("Horizontal "+_ownerId);
			if(_addSpeedTimer > 0) {
				moveDir = _addSpeedDir;
			}
			if(moveDir > 0.7f) {
				SetFacing("right");
				moveDir = 1;
			}
			else if(moveDir < -0.7f) {
				SetFacing("left");
				moveDir = -1;
			}
			else {
				moveDir = 0;
			}
		}
		else {
			_stunTimer -= Time.deltaTime;
		}
		
		// Base speed 7, or 22 during a sprint's 15 bonus.
		return new Vector3(moveDir*(_moveSpeed + _addSpeed), 0, 0);
	}
	
	public void SetFacing (string face) {
		if(face == "right") {
			// Facing right is drawn with a negative x scale and left with a positive one; strings
			// other than these two change nothing.
			gameObject.transform.localScale = new Vector3(-_charScale, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
			_facing = 1;
		}
		if(face == "left") {
			gameObject.transform.localScale = new Vector3(_charScale, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
			_facing = -1;
		}
	}
	
	/// <summary>
	/// Pushes non-kinematic rigidbodies that the controller walks into away from this character on
	/// the x and y axes, replacing their velocity with one scaled by the current move speed.
	/// </summary>
	void OnControllerColliderHit (ControllerColliderHit hit) {
		Rigidbody body = hit.collider.attachedRigidbody;
		
		// no rigidbody
		if (body == null || body.isKinematic) {
			return;
		}
		
		Vector3 pDir = Vector3.Normalize(hit.collider.transform.position - transform.position);
		Vector3 pushDir = new Vector3(pDir.x, pDir.y, 0);
			                             
		// Apply the push
		if (body != null) {
			body.velocity = pushDir * (_moveSpeed + _addSpeed);
		}
	}
	
	/// <summary>
	/// The _attacks slots are fixed: 0 spin, 1 sprint, 2 attract, 3 fireball. Each ability's
	/// cooldown counts down on every frame it does not fire. Spin needs a fresh press; the others
	/// re-fire while held.
	/// </summary>
	void Attacks () {
		// spin
		if(Input.GetButtonDown("Fire3 "+_ownerId) && _spinCooldown <= 0) {
			GameObject spin = (GameObject) GameObject.Instantiate(_attacks[0].gameObject, transform.position, Quaternion.Euler(new Vector3(0, 90*_facing, 0)));
			spin.GetComponent<SpinAttack>()._owner = this;
			// Parented so the effect follows the character.
			spin.transform.parent = transform;
			
			_spinCooldown = 0.3f;
			
			audio.PlayOneShot(_sfxJab);
		}
		else if(_spinCooldown > 0) {
			_spinCooldown -= Time.deltaTime;
		}
		
		// speed
		if(Input.GetButton("Fire5 "+_ownerId) && _addSpeedCooldown <= 0) {
			GameObject sprint = (GameObject) GameObject.Instantiate(_attacks[1].gameObject, transform.position, Quaternion.identity);
			sprint.transform.parent = transform;
			
			// The sprint gives 15 extra speed for 0.5 s, with a 3 s cooldown. ResetJump cancels
			// any jump so the dash stays level.
			_addSpeed = 15;
			_addSpeedTimer = 0.5f;
			_addSpeedDir = _facing;
			_addSpeedCooldown = _addSpeedCooldownBase;
			
			ResetJump();
			ResetTexture();
			
			audio.PlayOneShot(_sfxCharge);
		}
		else if(_addSpeedCooldown > 0) {
			_addSpeedCooldown -= Time.deltaTime;
		}
		
		// attract
		
		if(Input.GetButton("Fire2 "+_ownerId) && _attractCooldown <= 0) {
			GameObject attract = (GameObject) GameObject.Instantiate(_attacks[2].gameObject, transform.position, Quaternion.identity);
			attract.GetComponent<Attract>()._owner = this;
			attract.transform.parent = transform;

			_attractCooldown = 1.0f;
			
			audio.PlayOneShot(_sfxAttract);
		}
		else if(_attractCooldown > 0) {
			_attractCooldown -= Time.deltaTime;
		}
		
		// fireball
		
		if(Input.GetButton("Fire4 "+_ownerId) && _fireballCooldown <= 0) {
			// Spawned one unit ahead on the facing side. Its y direction is the negated vertical
			// axis, so up and down aim the shot.
			Vector3 fireballPosition = transform.position + new Vector3(1, 0, 0);
			if(_facing < 0) {
				fireballPosition = transform.position + new Vector3(-1, 0, 0);
			}
			GameObject fireball = (GameObject) GameObject.Instantiate(_attacks[3].gameObject, fireballPosition, Quaternion.identity);
			fireball.GetComponent<Fireball>()._owner = this;
			fireball.GetComponent<Fireball>()._movedir = new Vector3(_facing, -Input.GetAxis("Vertical "+_ownerId), 0);
			
			_fireballCooldown = _fireballCooldownBase;
			
			SetTexture(_texFireball);
			_fireballPlayed = false;
			
			audio.PlayOneShot(_sfxFireballShoot);
		}
		else if(_fireballCooldown > 0) {
			_fireballCooldown -= Time.deltaTime;
			// Shows the fireball texture for 0.3 s: once the cooldown drops below 2.7, the texture
			// is reset, and only once, thanks to _fireballPlayed.
			if(_fireballCooldown < _fireballCooldownBase-0.3f && !_fireballPlayed) {
				ResetTexture();
				_fireballPlayed = true;
			}
		}
	}
	
	public void SetTexture (Texture texture) {
		gameObject.renderer.material.mainTexture = texture;
	}
	/// <summary>
	/// Priority: sprint texture, then jump, then default.
	/// </summary>
	public void ResetTexture () {
		if(_addSpeedTimer > 0) {
			gameObject.renderer.material.mainTexture = _texSprint;
		}
		else if(_jumpTimer > 0) {
			gameObject.renderer.material.mainTexture = _texJump;
		}
		else {
			gameObject.renderer.material.mainTexture = _texDefault;
		}
	}
	
	/// <summary>
	/// Ends a sprint at once; the texture is left as it is.
	/// </summary>
	public void CancelAddSpeed () {
		_addSpeedTimer = 0;
		_addSpeed = 0;
	}
	
	/// <summary>
	/// Hp has no lower bound here. At zero or below, the death effect plays and the character
	/// respawns after 3 s, and hp is refilled only on revival.
	/// </summary>
	public void Damage (int dmg) {
		_hp -= dmg;
		audio.PlayOneShot(_sfxDamaged);
		
		if(_hp <= 0) {
			GameObject.Instantiate(_dieFx, transform.position, Quaternion.identity);
			audio.PlayOneShot(_sfxDeath);
			Respawn(3);
		}
	}
	
	/// <summary>
	/// Replaces, rather than extends, any current stun.
	/// </summary>
	public void Stun (float stunTime) {
		_stunTimer = stunTime;
	}
	
	/// <summary>
	/// Manager calls this with 0.1 at each round reset, so characters come back almost at once at
	/// their spawn.
	/// </summary>
	public void Respawn (float respawnTime) {
		gameObject.renderer.enabled = false;
		gameObject.collider.enabled = false;
		
		_respawnTimer = respawnTime;
		
		ResetTexture();
		
		if(_ownerId == 0) {
			SetFacing("right");
		}
		else {
			SetFacing("left");
		}
	}
	
	/// <summary>
	/// Owner 0's bars are drawn from the left. The other owner's bars start at the mirrored x and
	/// use a negative width, so they fill leftward.
	/// </summary>
	void OnGUI () {
		GUISizer.BeginGUI();
		
		Rect meterR = new Rect(15, _guiY, 130, 50);
		
		if(_ownerId == 0) {
			GUI.DrawTexture(new Rect(meterR.x-4+0, meterR.y-64, meterR.width,meterR.height), _hud);
		}
		else {
			GUI.DrawTexture(new Rect(_guiX-meterR.width-meterR.x+4, meterR.y-64, meterR.width,meterR.height), _hud);
		}
		
		
		//cooldowns
		float fireballCooldown = Mathf.Clamp((_fireballCooldownBase-_fireballCooldown)/_fireballCooldownBase, 0, 1);
		Rect fireballR = new Rect(14, _guiY-45, 84, 10);
	
		if(_ownerId == 0) {
			GUI.DrawTexture(new Rect(fireballR.x+0, fireballR.y+0, fireballR.width*fireballCooldown, fireballR.height), _meterFireball);
		}
		else {
			GUI.DrawTexture(new Rect(_guiX-fireballR.x, fireballR.y+0, -fireballR.width*fireballCooldown, fireballR.height), _meterFireball);
		}
		
		float addSpeedCooldown = Mathf.Clamp((_addSpeedCooldownBase-_addSpeedCooldown)/_addSpeedCooldownBase, 0, 1);
		Rect addSpeedR = new Rect(14, _guiY-61, 84, 10);
	
		if(_ownerId == 0) {
			GUI.DrawTexture(new Rect(addSpeedR.x+0, addSpeedR.y+0, addSpeedR.width*addSpeedCooldown, addSpeedR.height), _meterSprint);
		}
		else {
			GUI.DrawTexture(new Rect(_guiX-addSpeedR.x, addSpeedR.y+0, -addSpeedR.width*addSpeedCooldown, addSpeedR.height), _meterSprint);
		}
		
		// hp
		float hp = Mathf.Clamp((float)_hp / _maxHp, 0, 1);
		Rect hpR = new Rect(14, _guiY-29, 124, 12);
		
		if(_ownerId == 0) {
			GUI.DrawTexture(new Rect(hpR.x+0, hpR.y+0, hpR.width*hp, hpR.height), _meterHp);
		}
		else {
			GUI.DrawTexture(new Rect(_guiX-hpR.x, hpR.y+0, -hpR.width*hp, hpR.height), _meterHp);
		}
		
		
		GUISizer.EndGUI();
	}
}
