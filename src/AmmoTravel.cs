/*
 * Moves this object toward the object tagged shootLocation, which is found once in Start, by a
 * fraction that grows with time.
 */
using UnityEngine;

public class AmmoTravel : MonoBehaviour {
	GameObject target;
	float speed, journeyLength;
	float startTime;
	// Use this for initialization
	void Start () {
		target = GameObject.FindGameObjectWithTag("shootLocation");
		startTime = Time.time;
		journeyLength = Vector3.Distance(transform.position, target.transform.position);
		speed = 5f;
	}
	
	// Update is called once per frame
	void Update () {
		float distCovered = (Time.time - startTime) * speed;
		// The fraction reaches 1 after journeyLength/5 seconds, for example 2 s for 10 units, and
		// Lerp clamps anything above 1.
		float fracJourney = distCovered / journeyLength;
		transform.position = Vector3.Lerp(transform.position, target.transform.position, fracJourney);
	}
}
