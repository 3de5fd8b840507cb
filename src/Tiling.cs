/*
 * At start, scales the material's texture by the object's x and y scale, so larger objects repeat
 * it.
 */
using UnityEngine;

public class Tiling : MonoBehaviour {

	void Start () {
		renderer.material.mainTextureScale = new Vector2(transform.localScale.x, transform.localScale.y);
	}
	
	void Update () {
	
	}
}
