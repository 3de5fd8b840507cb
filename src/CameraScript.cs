/*
 * CameraScript gathers every object tagged Character plus the object named Ball at start. Each
 * frame it finds the midpoint of their bounding box. It then steps the camera toward that point at
 * a fixed speed, keeping its x inside a fixed range.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CameraScript : MonoBehaviour {
    private List<GameObject> _objects;
    private float _followSpeed = 30;
	// Use this for initialization
	void Start () {
        _objects = new List<GameObject>();
        _objects.AddRange(GameObject.FindGameObjectsWithTag("Character"));
        _objects.Add(GameObject.Find("Ball"));
    }
	
	// Update is called once per frame
	void Update () {
        //find all characters and ball
        Vector3 targetVect = Vector3.zero;
        // Bounds start at zero, so the box always includes the origin; objects at x 10 and 20 give
        // a box from 0 to 20 and a center of 10.
        float maxX = 0;
        float minX = 0;
        float maxY = 0;
        float minY = 0;
        for(int i = 0;i<_objects.Count;i++) {
            if (_objects[i].transform.position.x > maxX) maxX = _objects[i].transform.position.x;
            if (_objects[i].transform.position.x < minX) minX = _objects[i].transform.position.x;
            if (_objects[i].transform.position.y > maxY) maxY = _objects[i].transform.position.y;
            if (_objects[i].transform.position.y < minY) minY = _objects[i].transform.position.y;
        }

        Vector3 max = new Vector3(maxX, maxY, 0);
        Vector3 min = new Vector3(minX, minY, 0);

        targetVect = (max + min)/2;

        Vector3 screenMax = camera.WorldToScreenPoint(max);
        Vector3 screenMin = camera.WorldToScreenPoint(min);

        // Within 2 units of the target the camera holds still.
        if (Vector3.Distance(transform.position, targetVect) > 2) {
            var targetDir = Vector3.Normalize(targetVect - transform.position);
            var finalPosX = transform.position.x + targetDir.x*Time.deltaTime*_followSpeed;
            // If the step would leave x between -13 and 41, the whole move, including y, is
            // skipped.
            if (finalPosX > -13 && finalPosX < 41) {
                transform.Translate(new Vector3(targetDir.x, targetDir.y, 0) * Time.deltaTime * _followSpeed);
            }
        }
    }
}
