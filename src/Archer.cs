using UnityEngine;

/// <summary>
/// Cannon turret: locks onto one enemy and fires at it every 3 seconds while it is within 20 units;
/// otherwise it turns to an enemy that is.
/// </summary>
public class Archer : MonoBehaviour {
	public static GameObject [] enemies;
	
	public GameObject Arrow;
	GameObject target;
	public bool setTarget;
	float fireTime;
	int levelCounter;
	CannonBall cannon;
	public static bool CannonActive;
	float range;
	void Start () {
		setTarget = false;
		CannonActive = false;
	}
	
	// Update is called once per frame
	void Update () {	
		if (CannonActive) {
			// FindGameObjectWithTag may return a different enemy from the first entry of this
			// array; only the Length is used to check that any exist.
			enemies = GameObject.FindGameObjectsWithTag ("ragdoll");
			if (!setTarget && enemies.Length > 0) {
				target = GameObject.FindGameObjectWithTag ("ragdoll");
				setTarget = true;
			}
		}
		if (setTarget && target != null) {
			range = Vector3.Distance (target.transform.position, transform.position);
			
			// The timer resets even when no shot is fired, so an out-of-range target waits another
			// 3 seconds before the next try.
			if (Time.time - fireTime > 3.0f) {
				fireTime = Time.time;
				if (range < 20 && EnemySpawner.PAUSE == false) {
					GameObject cannonShoot = Instantiate (Arrow, transform.position, transform.rotation) as GameObject;
					cannon = cannonShoot.gameObject.GetComponent<CannonBall> ();
					cannon.target = target;		
				} else {
					Checkforenemy ();
				}
			}
		}
		// Clearing the flag once the target is destroyed lets the next frame pick a new one.
		if (target == null) {
			setTarget = false;
		}
	}
	
	void Checkforenemy(){
		if (CannonActive) {
			enemies = GameObject.FindGameObjectsWithTag ("ragdoll");
			foreach (GameObject enemy in enemies) {
				if (Vector3.Distance (enemy.transform.position, transform.position) < 20) {
					target = enemy;
					setTarget = true;
				}
			}
		}
	}
}
