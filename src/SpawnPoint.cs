/*
 * Holds a public _team value; Start and Update are empty.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour {
	public int _team;
	
	void Start () {
	}
	
	void Update () {
	
	}
}
