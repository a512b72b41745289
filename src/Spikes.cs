/*
 * Spike hazard that calls destroy on each "ragdoll" entering its trigger and removes itself,
 * clearing EnemySpawner.SPIKEPRESENT, once four counted hits use up spikeCounter or
 * EnemySpawner.LEVEL passes its start level by two (start 3, gone at 5).
 */
using UnityEngine;

public class Spikes : MonoBehaviour {

	public int spikeCounter;

	private int startLevel;

	// Use this for initialization
	void Start () {
		spikeCounter = 4;
		startLevel = EnemySpawner.LEVEL;
	}
	
	// Update is called once per frame
	void Update () {

		if( spikeCounter <= 0 ) {
			EnemySpawner.SPIKEPRESENT = false;
			Destroy(this.gameObject);
		}

		if(startLevel +1 < EnemySpawner.LEVEL) {
			EnemySpawner.SPIKEPRESENT = false;
			Destroy(this.gameObject);
		}

	}

	void OnTriggerEnter( Collider other ) {
		if(other.collider.gameObject.tag == "ragdoll") {
			PlayerController p =  other.collider.gameObject.GetComponent<PlayerController>();
			p.destroy();
			if( p.deathCounter != 0) {
				spikeCounter -- ;
			}
		}
	}
}
