using System;
using System.Collections.Generic;
using UnityEngine;

public class Attack : MonoBehaviour {
    public Character _owner;
    /// <summary>
    /// Objects already hit by this attack, checked so each one is affected at most once.
    /// </summary>
    public List<GameObject> _afflicted;
    public bool _played = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    protected void AddAfflicted(GameObject afflicted) {
        _afflicted.Add(afflicted);
    }

    protected bool CheckAfflicted(GameObject afflicted) {
        return _afflicted.Contains(afflicted);
    }
}
