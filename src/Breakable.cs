/*
 * Breakable takes seven ball hits, spawning a hit effect and recoloring itself each time, and
 * destroys itself at zero health.
 */
using UnityEngine;

public class Breakable : MonoBehaviour {
    private int _health = 7;
    private int _maxHealth = 7;
    public Color _baseColor;

    public GameObject _hitFx;

    // Use this for initialization
    private void Start() {
    }

    // Update is called once per frame
    private void Update() {
    }

    private void OnCollisionEnter(Collision collision) {
        if (collision.collider.GetComponent<Ball>()) {
            Instantiate(_hitFx, collision.contacts[0].point, Quaternion.identity);
            _health--;
            Color originalCol = gameObject.renderer.material.color;
            // Grows as health drops: at 6 health it is 7/6 ≈ 1.17, at 1 health it is 7.
            float lerp = _maxHealth/(float)_health;
            gameObject.renderer.material.color = new Color(_baseColor.r * lerp, _baseColor.g * lerp, _baseColor.b * lerp);
            // At zero the object is destroyed in the same collision.
            if (_health <= 0) {
                Destroy(gameObject);
            }
        }
    }
}
