/*
 * Ball keeps one attraction slot per owner id, a timer plus a target object. Attract fills a slot
 * and FixedUpdate pulls the ball toward each live target until its timer runs out. Update holds
 * the ball on the z = 0 plane and wakes it if its rigidbody sleeps.
 */
using UnityEngine;

public class Ball : MonoBehaviour {
    private float[] _attractTimers;
    private GameObject[] _attractObjects;

    public AudioClip _sfxBounce;

    // Use this for initialization
    private void Start() {
        // Two slots, so only owner ids 0 and 1 are valid; any other id throws in Attract.
        _attractTimers = new float[2];
        _attractObjects = new GameObject[2];
    }

    // Update is called once per frame
    private void Update() {
        if (rigidbody.IsSleeping()) {
            rigidbody.AddForce(Vector3.down);
        }
        if (transform.position.z != 0) {
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        }
    }

    private void FixedUpdate() {
        for (int i = 0; i < _attractTimers.Length; i++) {
            if (_attractTimers[i] > 0) {
                _attractTimers[i] -= Time.deltaTime;
                // The force is the raw offset, not normalized, so a target twice as far pulls
                // twice as hard.
                rigidbody.AddForce(_attractObjects[i].transform.position - gameObject.transform.position);
            }
        }
    }

    private void OnCollisionEnter(Collision collision) {
        // Bounces only off static geometry, not other rigidbodies or character controllers.
        if (!collision.collider.rigidbody && !collision.collider.GetComponent<CharacterController>()) {
            rigidbody.AddForce(collision.contacts[0].normal*10);
            PlayBounce();
        }
    }

    public void PlayBounce() {
        audio.PlayOneShot(_sfxBounce);
    }

    public void Attract(int ownerId, GameObject attractor) {
        // Each call restarts that owner's pull for 0.5 seconds.
        _attractTimers[ownerId] = 0.5f;
        _attractObjects[ownerId] = attractor;
    }

    public void CancelAttract() {
        for (int i = 0; i < _attractTimers.Length; i++) {
            _attractTimers[i] = 0;
        }
    }

    public void CancelAll() {
        CancelAttract();
        // Clears pulls and stops the ball dead.
        rigidbody.velocity = Vector3.zero;
    }
}
