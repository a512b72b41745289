/*
 * Drives one enemy. It walks the enemy right along the ground and drains castle or wall health
 * while a castle- or wallBarrier-tagged object lies within attackRange ahead. Every death goes
 * through destroy, which updates EnemySpawner's shared counters. Flying enemies are held at height
 * 1 without gravity; past x = 3 they stay in place, hurt the castle and shoot once a second. Once
 * an enemy rises above y = 7, gravity turns on and deathCounter drops to 0, so its next ground
 * contact kills it.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
	public int deathCounter;
	public float movspeed;
	public GameObject bloodEffect;
	public string idleAnimation;
	public string deathAnimation;
	public string attackAnimation;
	public float damage = 0.01f;
	public int EnemyHealth;
	public int pointsWorth = 60;
	public float attackRange = 1f; 
	public float enemyHeight = 0.1f;
	Vector3 flyPosition = new Vector3();
	public bool picked;
	public bool flying; 
	
	public GameObject shootingPrefab;
	float shootTime;
	public GameObject attackSound;
	public GameObject dieSound;
	bool dead;

	// Use this for initialization
	void Start () {		
		// Each enemy gets a random speed in [1.5, 7), and the idle animation plays at half that,
		// so a speed of 4 gives 2x playback.
		movspeed = Random.Range(1.5f,7);
		float idleSpeed = movspeed/2;
		animation[idleAnimation].speed = idleSpeed;
		transform.position = new Vector3 (transform.position.x, enemyHeight, transform.position.z);
		if (flying) {
			rigidbody.useGravity = false;
			flyPosition = this.gameObject.transform.position;
			flyPosition.y = 1;
			this.gameObject.transform.position = flyPosition;
		}
		EnemyHealth = 100;
		shootTime = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(!EnemySpawner.PAUSE){
			RaycastHit hit;
			//just walking
			if(Physics.Raycast(transform.position, Vector3.down, out hit, attackRange))
			{	
				if(hit.collider.tag == "ground" || hit.collider.tag == "moat"){
					if(!animation.isPlaying){
						animation.Play(idleAnimation);	
					}
					this.gameObject.rigidbody.velocity = Vector3.right * movspeed;
					// deathCounter 0 means the enemy has been above y = 7 or started at 0, so
					// touching ground kills it; passing x = 3.5 kills it too.
					if (deathCounter == 0 || transform.position.x > 3.5)
					{
						this.gameObject.rigidbody.velocity = Vector3.zero;
						destroy(); 
					}
				}
				else if (hit.collider.tag == "castle"){
					this.gameObject.rigidbody.velocity = Vector3.zero;
					destroy();
				}
			}

			//attacks
			if(Physics.Raycast(transform.position, Vector3.right, out hit, attackRange))
			{
				if(hit.collider.tag == "castle"){
					if(!animation.IsPlaying(attackAnimation)){
						animation.Play(attackAnimation);
					}
					// Damage applies every frame, so the default 0.01 at 60 frames per second
					// removes about 0.6 health a second.
					EnemySpawner.CASTLEHEALTH -= damage;
					this.gameObject.rigidbody.velocity = Vector3.zero;	
				}
				else if (hit.collider.tag == "wallBarrier" && EnemySpawner.PAUSE == false){
					// Walls take double damage, and WallBarrierHealth is static, so every attacker
					// wears down the same shared value.
					Obstacles.WallBarrierHealth -= damage * 2;
					if(!animation.IsPlaying(attackAnimation)){
						animation.Play(attackAnimation);
					}
				}
				else{
					if(!animation.IsPlaying(idleAnimation)){
						animation.Play(idleAnimation);
					}
				}
			}
			
			if (this.gameObject.transform.position.y > 8 && deathCounter == 1){
				deathCounter = 0;
				RaycastHit newHit;
				if (Physics.Raycast(transform.position,Vector3.right, out newHit, 0.7f) && newHit.collider.gameObject == null){
					destroy(); 
				}
			}
			
			//fix height issue
			if (transform.position.y < -1.8f) {
				Vector3 localPosition = transform.position;
				localPosition.y = -1.8f;
				transform.position = localPosition;
			}
			
			if (transform.position.y > 7f) {
				deathCounter = 0;
				
				//set them to fall
				if(rigidbody.useGravity == false){
					rigidbody.useGravity = true;
					this.gameObject.rigidbody.velocity = Vector3.zero;
				}
			}
			
			//die from collision with splash damage
			if (EnemyHealth <= 0){
				destroy();
			}
			
			//flyers
			if (flying){
				
				//fly to castle
				if (transform.position.x > 3){
					flyPosition.x = 3;
					EnemySpawner.CASTLEHEALTH -= damage;
					transform.position = flyPosition;
					if (Time.time - shootTime > 1){
						shootTime = Time.time;
						Instantiate(shootingPrefab, transform.position, transform.rotation);
						}
					if (!animation.IsPlaying(attackAnimation)){
						animation.Play(attackAnimation);
					}
				}
				
				// While not picked and still without gravity, a flyer is snapped back to height 1
				// and pushed right every frame.
				if (!picked && rigidbody.useGravity == false){
					flyPosition = this.gameObject.transform.position;
					flyPosition.y = 1;
					this.gameObject.transform.position = flyPosition;
					this.gameObject.rigidbody.velocity = Vector3.right * movspeed;
					Debug.Log ("stillsetting");
				}
			}		
		}
	}
	
	//kill if hits castle after falling
	void OnCollisionEnter(Collision collision) {
		if (collision.collider.gameObject.tag == "aboveCastle"){
			destroy();
		}
	}
	
	/// <summary>
	/// Every kill path ends here; the first call for an enemy plays the sound, spawns blood, lowers
	/// the remaining count by one and pays pointsWorth, and later calls do nothing.
	/// </summary>
	public void destroy()
	{
		if (dead) return;
		dead = true;
		Instantiate (dieSound, Camera.main.transform.position, transform.rotation);

		//instantiate blood
		Instantiate (bloodEffect, new Vector3 (transform.position.x,transform.position.y + 0.5f,transform.position.z), transform.rotation);
		
		EnemySpawner.NUMBEROFENEMIESLEFT--;
		EnemySpawner.MONEY += pointsWorth;
		EnemySpawner.ENEMYKILLED++;
		Destroy (this.gameObject);
	}
}
