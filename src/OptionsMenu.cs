/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class OptionsMenu : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
	
	}
}
