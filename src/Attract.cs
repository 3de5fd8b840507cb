/*
 * Attract runs a short-lived pull: for the first 0.3 seconds of its one-second life it catches
 * nearby balls and characters once each, pulling balls through Ball.Attract and nudging characters
 * toward itself. After that window it restores the owner's texture and then destroys itself.
 */
using System;
using UnityEngine;

public class Attract : Attack {

    private float _pushForce = 60;
    private float _timer = 1;
	// Use this for initialization
	void Start () {
        _owner.SetTexture(_owner._texAttract);
	}
	
	// Update is called once per frame
	void Update () {
        _timer -= Time.deltaTime;
        // The timer starts at 1, so scanning lasts while it falls from 1 to 0.7.
        if (_timer > 0.7f) {
            Collider[] objects = Physics.OverlapSphere(transform.position, 4);
            foreach (Collider c in objects) {
                // CheckAfflicted keeps an object from being pulled again on later frames.
                if (c.gameObject != _owner.gameObject && !c.isTrigger && !CheckAfflicted(c.gameObject)) {
                    // Points from the caught object toward this one, so the force pulls inward.
                    Vector3 norm = Vector3.Normalize(gameObject.transform.position - c.transform.position);
                    if (c.GetComponent<Ball>()) {
                        c.GetComponent<Ball>().Attract(_owner._ownerId, gameObject);
                        AddAfflicted(c.gameObject);
                    }
                    if (c.GetComponent<Character>()) {
                        // 60 / 8 gives a push strength of 7.5.
                        c.GetComponent<Character>().AddForce(norm * (_pushForce / 8));
                        AddAfflicted(c.gameObject);
                    }
                }
            }
        }
        else {
            // The flag makes ResetTexture run once, not every frame until destruction.
            if (!_played) {
                _owner.ResetTexture();
                _played = true;
            }
            if (_timer <= 0) {
                Destroy(gameObject);
            }
        }
	}

}
