/*
 * An obstacle that slows every ragdoll entering its trigger to a third of its speed. It removes
 * itself when the shared wall health runs out or once two further levels have begun.
 */
using UnityEngine;

public class Obstacles : MonoBehaviour {
	int startLevel;
	public static float WallBarrierHealth;
	public static float SpikesTime;
	// Use this for initialization
	void Start () {
		WallBarrierHealth = 100;
		startLevel = EnemySpawner.LEVEL;
	}
	
	// Update is called once per frame
	void Update () {
		//disable barriers when level ends
		if (WallBarrierHealth <= 0){
			EnemySpawner.WALLPRESENT = false;
			Destroy(this.gameObject);
		}
		// An obstacle placed on level 3 lasts through levels 3 and 4 and is removed when LEVEL
		// reaches 5.
		if (startLevel + 1 < EnemySpawner.LEVEL){
			EnemySpawner.WALLPRESENT = false;
			EnemySpawner.MOATPRESENT = false;
			Destroy(this.gameObject);	
		}
	}
	void OnTriggerEnter(Collider other){
		if(other.collider.gameObject.tag == "ragdoll"){
			PlayerController creature = other.gameObject.GetComponent<PlayerController>();
			creature.movspeed = creature.movspeed/3;
		}	
	}
}
