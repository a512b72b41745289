/*
 * A shot that homes on the enemy stored in target, takes 50 health from any ragdoll-tagged object
 * it touches, and removes itself after 3 seconds or once its target is gone. Archer sets target
 * right after Instantiate, before this Start runs.
 */
using UnityEngine;

public class CannonBall : MonoBehaviour {

	float startTime;
	public GameObject target;
	float speed,journeyLength;

	void Start () {	
		startTime = Time.time;
		journeyLength = Vector3.Distance(transform.position, target.transform.position);
		speed = 5f;
	}
	
	// Update is called once per frame
	void Update () {
		float distCovered = (Time.time - startTime) * speed;
		float fracJourney = distCovered / journeyLength;
		if (target != null) {
			transform.position = Vector3.Lerp (transform.position, target.transform.position, fracJourney);
		}
		if(Time.time - startTime > 3.0f){
			Destroy (this.gameObject);
		}
		// A destroyed target compares equal to null in Unity, so the ball removes itself instead
		// of staying where it is.
		if(Time.time - startTime < 3.0f && target == null){
			Destroy(this.gameObject);
		}
	}
	
	//for the collider
	void OnTriggerEnter(Collider other){
		if(other.collider.gameObject.tag == "ragdoll"){
			PlayerController creature = other.collider.gameObject.GetComponent<PlayerController>();
			creature.EnemyHealth -= 50;
			Destroy (this.gameObject);
		}	
	}
}
