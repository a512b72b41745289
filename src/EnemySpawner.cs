/*
 * Holds the shared static game state that the other scripts read: level, money, castle health,
 * enemies left, kills, pause, obstacle and upgrade flags. It spawns enemies on a timer and moves
 * between level, shop and lose screens with tweens. Level(n) arms a level, and DisableLabel turns
 * spawning on a second later. Update spawns enemies until NUMBEROFENEMIESLEFT hits 0, then clears
 * enemies and obstacles and opens the shop, where the buy methods spend MONEY. The PlayerPrefs
 * keys LEVELSTART and MONEYSTART hold the checkpoint that ContinueGame and RestartLevel load.
 */
using UnityEngine;
using System.Collections;

public class EnemySpawner : MonoBehaviour {
	public GameObject templeObj;
	public GameObject [] Spawner;
	public GameObject [] Enemies;
	
	public GameObject wallBarrier;
	public GameObject moatObject;
	
	public Vector3 wallPosition;
	public Vector3 moatPosition;
	public Vector3 spikePosition;
	
	public GameObject Spike;
	
	public float spawntime1to5 = 1.4f;
	public float spawntime6to10 = 1.0f;
	public float spawntime11to15 = 0.8f;
	public float spawntime16to20 = 0.6f;
	public float spawntimeover20 = 0.4f;
	public float spawnTime;
	float timeSpawned;
	/// <summary>
	/// -1 means no level is running. Level sets a positive count, each death lowers it, and 0 or
	/// anything below -1 ends the level.
	/// </summary>
	public static int NUMBEROFENEMIESLEFT;
	public static bool SPAWNENEMIES;
	public static int LEVEL;
	/// <summary>
	/// A spawn tick passes only when Random.Range(0, UpperBound) returns 0. At 0 or 1 every tick
	/// passes; at 4 about one in four does.
	/// </summary>
	int UpperBound;
	public static float CASTLEHEALTH;
	public static int MONEY;
	public UILabel levelLabel;
	public GameObject pickup;
	TweenPosition tweenPickup;
	public GameObject HUD;
	TweenPosition tweenHUD;
	public GameObject lose;
	TweenPosition tweenLost;
	GameObject [] AllEnemies;
	
	//booleans
	public static bool PAUSE;
	/// <summary>
	/// Only one of moat, wall and spikes may exist at a time; these flags gate the three purchase
	/// methods and Shop.
	/// </summary>
	public static bool MOATPRESENT;
	public static bool WALLPRESENT;
	public static bool SPIKEPRESENT;
	public static bool CANNONACTIVE;
	public static bool TEMPLEACTIVE;
	public static int ENEMYKILLED;
	public static bool DEMOLITIONACTIVE;
	public GameObject warningBox;
	
	//shop buttons
	public GameObject moatbutton;
	public GameObject spikebutton;
	public GameObject templeButton;
	public GameObject wallbutton;
	public GameObject destructionbutton;
	public GameObject cannonbutton;
	public GameObject repairbutton;
	/// <summary>
	/// Level sets this so that the next Update clears the three obstacle flags.
	/// </summary>
	bool notSet;
	public TweenPosition hp;
	private bool firstrun = true;
	private GameObject wall;
	private GameObject moat;
	private GameObject spikes;
	private GameObject spooky;
	public GameObject Tut;
	// Use this for initialization
	void Start () {
		AdmobAd.Instance().LoadInterstitialAd(true);
		templeObj.SetActive(false);
		tweenPickup = pickup.gameObject.GetComponent<TweenPosition>();
		tweenHUD = HUD.gameObject.GetComponent<TweenPosition>();
		tweenLost = lose.gameObject.GetComponent<TweenPosition>();
		// Static fields outlive scene reloads, so every shared value is reset here.
		SPAWNENEMIES = false;
		CASTLEHEALTH = 100;
		NUMBEROFENEMIESLEFT = -1;
		LEVEL = 1;
		PAUSE = false;
		MOATPRESENT = false;
		WALLPRESENT = false;
		SPIKEPRESENT = false;
		DEMOLITIONACTIVE = false;
		ENEMYKILLED = 0;
		TEMPLEACTIVE = false;
		CANNONACTIVE = false;
		// TutRun defaults to 1 when the key is absent, so the tutorial shows on a first install;
		// NewGame later stores 0.
		firstrun = PlayerPrefs.GetInt ("TutRun", 1) > 0; 
	}
	
	// Update is called once per frame
	void Update()
	{
		// Runs on the first frame after Level. It clears only the flags; the obstacle objects
		// themselves are destroyed at level end.
		if (notSet) {
			SPIKEPRESENT = false;
			MOATPRESENT = false;
			WALLPRESENT = false;
			notSet = false;
		}
		if (SPAWNENEMIES == true) {
			// Spawns at most one enemy per spawnTime interval and stops once the remaining count
			// reaches 0. timeSpawned advances only when a spawn actually happens.
			if (Time.time - timeSpawned > spawnTime && NUMBEROFENEMIESLEFT > 0) {
				int numberCalc = UnityEngine.Random.Range (0, UpperBound);
				if (numberCalc == 0) {
					timeSpawned = Time.time;
					int spawner = UnityEngine.Random.Range (0, Spawner.Length);
					GameObject enemy = Instantiate (Enemies [UnityEngine.Random.Range (0, Enemies.Length)], Spawner [spawner].transform.position, Quaternion.Euler (new Vector3 (0, 90, 0))) as GameObject;
	
					// Enemies from spawner index 3 are scaled to 1.2 and those from index 2 to
					// normal size; other spawners keep the prefab's scale.
					if (spawner == 3) {
						enemy.transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);
					} else if (spawner == 2) {
						enemy.transform.localScale = Vector3.one;
					}
				}
			}
		
			//fail scene
			if (CASTLEHEALTH <= 0 && PAUSE == false) {
				tweenHUD.PlayReverse ();
				tweenLost.PlayForward ();
				PAUSE = true;
			}
		}
		//success scene
		if(NUMBEROFENEMIESLEFT == 0 || NUMBEROFENEMIESLEFT < -1){
			tweenHUD.PlayReverse();
			SPAWNENEMIES = false;
			// PAUSE acts as a latch here: the shop setup, enemy sweep and obstacle cleanup run
			// once, and PAUSE then stays true until Level or Resume clears it.
			if(PAUSE == false){	
				Shop();
				Analytics.changeScreen("Shop");

				// Refilled here, so enemies spawned during the level go as well.
				AllEnemies = GameObject.FindGameObjectsWithTag("ragdoll");
				foreach(GameObject enemy in AllEnemies){
					Destroy(enemy);
				}
				tweenPickup.PlayForward();
				wall = GameObject.FindGameObjectWithTag("wallBarrier");
				moat = GameObject.FindGameObjectWithTag("moat");
				spooky = GameObject.FindGameObjectWithTag("spikes");
				if(wall != null){
					Destroy(wall);
				}	
				if(moat != null){
					Destroy(moat);
				}
				if(spooky != null){
					Destroy(spooky);
				}
			}
			
			PAUSE = true;
			if(notSet){
				notSet = false;
				SPIKEPRESENT = false;
				MOATPRESENT = false;
				WALLPRESENT = false;
			}
		} 
		// The temple heals 0.005 per frame while health is under 100, about 0.3 a second at 60
		// frames per second, and the last step can pass 100 by up to 0.005.
		if (TEMPLEACTIVE) {
			if (CASTLEHEALTH < 100) {
				templeObj.SetActive (true);
				CASTLEHEALTH += .005f;
			}
		}	
	}
	
	/// <summary>
	/// Starts level n: records the checkpoint, clears enemies, picks the spawn interval and enemy
	/// count, and unpauses. Spawning waits for DisableLabel.
	/// </summary>
	public void Level(int level){
		LEVEL = level;
		AdmobAd.Instance().ShowInterstitialAd();
		notSet = true;
		if(CANNONACTIVE){
			Archer.CannonActive = true;
		}
		else{
			Archer.CannonActive = false;
		}
		
		AllEnemies = GameObject.FindGameObjectsWithTag("ragdoll");
		// The checkpoint holds the level being started and the money at that moment, so
		// RestartLevel and ContinueGame replay this level from here.
		PlayerPrefs.SetInt ("LEVELSTART", LEVEL);
		PlayerPrefs.SetInt ("MONEYSTART", MONEY);
		foreach(GameObject enemy in AllEnemies){
			Destroy(enemy);
		}
		//activate the label
		levelLabel.text = "Level " + LEVEL;
		StartCoroutine(DisableLabel(1f));
		
		//spawn rates
		if (LEVEL <= 5) {
			spawnTime = spawntime1to5;
		} else if (LEVEL >= 6 && LEVEL <= 10) {
			spawnTime = spawntime6to10;
		} else if (LEVEL >= 11 && LEVEL <= 15) {
			spawnTime = spawntime11to15;
		} else if (LEVEL >= 16 && LEVEL <= 20) {
			spawnTime = spawntime16to20;
		} else{
			spawnTime = spawntimeover20;
		}
		//number of enemies
		NUMBEROFENEMIESLEFT = 5 + 5 * LEVEL / 3;
		
		//how ofter to spawn
		if (UpperBound > 30){
			UpperBound -= 3;
		}
		
		PAUSE = false;
	}

	//disable label
	IEnumerator DisableLabel(float time){
		yield return new WaitForSeconds(time);
		levelLabel.text = string.Empty;
		SPAWNENEMIES = true;
	}
	
	public void Continue(){
		LEVEL++;
		Level(LEVEL);
		tweenPickup.PlayReverse();
	}
	/// <summary>
	/// Sets the shop buttons from MONEY and the owned upgrades, and the buy methods call it after
	/// spending. Prices use strict greater-than, so exactly 750 cannot buy a wall.
	/// </summary>
	public void Shop(){

		//the obstacles cost so much
		if (!MOATPRESENT && !SPIKEPRESENT && !WALLPRESENT){
			if (MONEY > 200) {
				buttonEnable(spikebutton.GetComponent<UIButton>());
			}
			else{
				buttonDisable(spikebutton.GetComponent<UIButton>());
			}
			if (MONEY > 750){
				buttonEnable(wallbutton.GetComponent<UIButton>());
				buttonEnable(moatbutton.GetComponent<UIButton>());
			}
			else{
				buttonDisable(wallbutton.GetComponent<UIButton>());
				buttonDisable(moatbutton.GetComponent<UIButton>());
			}
		}
		else{
			buttonDisable(spikebutton.GetComponent<UIButton>());
			buttonDisable(wallbutton.GetComponent<UIButton>());
			buttonDisable(moatbutton.GetComponent<UIButton>());
		}
		if (MONEY > 2000 && CASTLEHEALTH < 100){
			buttonEnable(repairbutton.GetComponent<UIButton>());
		}
		else{
			buttonDisable(repairbutton.GetComponent<UIButton>());
		}
		if (!TEMPLEACTIVE && MONEY > 5000){
			buttonEnable(templeButton.GetComponent<UIButton>());
		}
		else{
			buttonDisable(templeButton.GetComponent<UIButton>());
		}
		
		if (DEMOLITIONACTIVE == false && MONEY > 15000) {
			buttonEnable(destructionbutton.GetComponent<UIButton>());
		}
		else{
			buttonDisable(destructionbutton.GetComponent<UIButton>());
		}
		if(CANNONACTIVE == false && MONEY > 8000){
			buttonEnable (cannonbutton.GetComponent<UIButton>());   
		}
		else{
			buttonDisable(cannonbutton.GetComponent<UIButton>());
		}
	}
	
	void buttonEnable(UIButton Button){
		Button.isEnabled = true;
	}
	
	void buttonDisable(UIButton Button){
		Button.isEnabled = false;
	}
	
	public void ShopBack(){
	}
	
	//escape scene
	public void Pause(){
		PAUSE = true;
		SPAWNENEMIES = false;
	}

	/// <summary>
	/// Saves the checkpoint and sets the count to -1, the idle value, so the level-end check in
	/// Update does not fire while the menu is shown.
	/// </summary>
	public void MainMenu(){
		NUMBEROFENEMIESLEFT = -1;
		PlayerPrefs.SetInt ("LEVELSTART", LEVEL);
		PlayerPrefs.SetInt ("MONEYSTART", MONEY);
		Analytics.changeScreen("Main Menu");
		tweenPickup.PlayReverse();
		SPAWNENEMIES = false;
	}
	
	//back to game from pause
	public void Resume(){
		PAUSE = false;
		SPAWNENEMIES = true;
	}
	

	/// <summary>
	/// The temple costs 5000 and can be bought once per game; after that, Update heals the castle.
	/// </summary>
	public void Temple(){
		if (MONEY > 5000){
			if(TEMPLEACTIVE == false){
				TEMPLEACTIVE = true;
				MONEY -= 5000;
				templeObj.SetActive(true);
				Shop();
			}
		}
	}
	
	/// <summary>
	/// A wall costs 750 and is refused while any obstacle exists; Moat and Spikes follow the same
	/// rule at 750 and 200.
	/// </summary>
	public void Walls() {	
		
		if (WALLPRESENT == false && MOATPRESENT ==  false && SPIKEPRESENT == false) {

			if (MONEY > 750) {
				MONEY -= 750;
				wall = Instantiate (wallBarrier, wallPosition, Quaternion.identity) as GameObject;
				WALLPRESENT = true;
				Shop();
			}

		}
	}
	
	public void Moat() {
		
		
		if (MOATPRESENT == false && SPIKEPRESENT == false & WALLPRESENT == false) {
			if (MONEY > 750) {
				MONEY -= 750;
				moat = Instantiate (moatObject, moatPosition, Quaternion.identity) as GameObject;
				MOATPRESENT = true;
				Shop();
			}
		
		}
	}

	
	public void Spikes() {

		
		if (SPIKEPRESENT == false && MOATPRESENT == false && WALLPRESENT == false) {
			if (MONEY > 200) {
				MONEY -= 200;
				spikes = Instantiate (Spike, spikePosition, Quaternion.identity) as GameObject;
				SPIKEPRESENT = true;
				Shop();
			}
		}
	}
	
	public void DemolitionLab() {
		if (MONEY > 15000) {
			if(DEMOLITIONACTIVE == false){
				MONEY -= 15000;
				DEMOLITIONACTIVE = true;
				Shop();
			}
		}
	}
	
	/// <summary>
	/// Sweeps every ragdoll-tagged enemy, credits 60 for each and hands it to its own destroy, then
	/// clears DEMOLITIONACTIVE so the lab can be bought again.
	/// </summary>
	public void Destroy() {
		AllEnemies = GameObject.FindGameObjectsWithTag("ragdoll");
		foreach (GameObject enemy in AllEnemies) {
			MONEY += 60;
			if (NUMBEROFENEMIESLEFT > 0){
				NUMBEROFENEMIESLEFT --;
			}
			ENEMYKILLED ++;
			PlayerController enemyController = enemy.GetComponent<PlayerController>();
			enemyController.destroy ();
		}
		DEMOLITIONACTIVE = false;
	}
	
	/// <summary>
	/// A repair costs 2000. Below 50 health it adds 50, otherwise it sets health to 100, so 30
	/// becomes 80 and 70 becomes 100.
	/// </summary>
	public void RepairCastle() {
		
		if (MONEY > 2000) {
			if (CASTLEHEALTH < 50) {
				CASTLEHEALTH += 50;	
			}
			else{
				CASTLEHEALTH = 100;
			}
			MONEY -=2000;
			hp.PlayForward();
			Shop();
		}
	}
	

	/// <summary>
	/// Setting Archer.CannonActive lets the turret start picking targets at once; Level keeps that
	/// flag in step on later levels.
	/// </summary>
	public void Cannon() {
		if (MONEY > 8000) {
			if(CANNONACTIVE == false){
				MONEY -= 8000;
				Archer.CannonActive = true;
				CANNONACTIVE = true;
				Shop();
			}
		}
	}
	
	/// <summary>
	/// The first call after install only shows the tutorial and records TutRun as 0. Later calls
	/// reset every static, money and the checkpoint, then start level 1.
	/// </summary>
	public void NewGame() {
		if (firstrun) {
			Tut.SetActive(true);
			firstrun = false;
			
			PlayerPrefs.SetInt ("TutRun", 0);
			PlayerPrefs.Save ();
		}
		else{
		Tut.SetActive(false);
		
		AllEnemies = GameObject.FindGameObjectsWithTag("ragdoll");
		foreach (GameObject enemy in AllEnemies) {
			Destroy(enemy);
		}
		Analytics.changeScreen("NewGame");
		
		wall = GameObject.FindGameObjectWithTag("wallBarrier");
		moat = GameObject.FindGameObjectWithTag("moat");
		spooky = GameObject.FindGameObjectWithTag("spikes");
		if(wall != null){
			Destroy(wall);
		}	
		if(moat != null){
			Destroy(moat);
		}
		if(spooky != null){
			Destroy(spooky);
		}
		
		tweenPickup = pickup.gameObject.GetComponent<TweenPosition>();  
		SPAWNENEMIES = false;
		         NUMBEROFENEMIESLEFT = -1;
		         LEVEL = 1;
		         PAUSE = false;
		         MOATPRESENT = false;
		         WALLPRESENT = false;
		         SPIKEPRESENT = false;
				 DEMOLITIONACTIVE = false;
				 ENEMYKILLED = 0;
				 TEMPLEACTIVE = false;
				 CANNONACTIVE = false;
				 MONEY = 0;
		         Level(1);
				 CASTLEHEALTH = 100;
				 PlayerPrefs.SetInt ("LEVELSTART", 1);
				 PlayerPrefs.SetInt ("MONEYSTART", 0);
				 SPAWNENEMIES = true;
		}
	}
	
	public void ContinueGame() {
		
		LEVEL = PlayerPrefs.GetInt("LEVELSTART");
		MONEY = PlayerPrefs.GetInt("MONEYSTART");	
		Level (LEVEL);
		Analytics.changeScreen("Continue");
	}
	
	public void Exit() {
		PlayerPrefs.SetInt("LEVELSTART", LEVEL);
		PlayerPrefs.SetInt("MONEYSTART", MONEY);
		Application.Quit();
	}
	
	public void Save() {
		PlayerPrefs.SetInt("LEVELSTART", LEVEL);
		PlayerPrefs.SetInt("MONEYSTART", MONEY);
		PlayerPrefs.Save();
	}
	
	
	/// <summary>
	/// Reloads level and money from the checkpoint that Level wrote when this level began, which
	/// drops any money earned since.
	/// </summary>
	public void RestartLevel() {
		LEVEL -= 1;
		LEVEL = PlayerPrefs.GetInt("LEVELSTART");
		MONEY = PlayerPrefs.GetInt("MONEYSTART");
		Level(LEVEL);
	}
	
	public void AddMoney() {
		MONEY += 200000;
		Shop();
	}
	
	//toogle the audio
	public void ToogleSound()
	{
		AudioListener.pause = !AudioListener.pause;
	}

	public void turnOffWarning(){
		warningBox.SetActive(false);
	}
}
