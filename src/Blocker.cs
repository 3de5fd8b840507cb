/*
 * Blocker moves up and down forever at 2 units per second, turning around at minY and maxY.
 */
using UnityEngine;

public class Blocker : MonoBehaviour {
    private float _speed = 2;
    /// <summary>
    /// True means moving down, false means moving up.
    /// </summary>
    private bool _dir = false;
    public float minY;
    public float maxY;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (_dir) {
            transform.Translate(Vector3.down * Time.deltaTime * _speed);
        }
        else {
            transform.Translate(Vector3.up * Time.deltaTime * _speed);
        }

        // Turns only after passing a limit, so it can overshoot by one frame's step.
        if(_dir) {
            if(transform.position.y <= minY) {
                _dir = false;
            }
        }
        else {
            if(transform.position.y >= maxY) {
                _dir = true;
            }
        }
    }
}
