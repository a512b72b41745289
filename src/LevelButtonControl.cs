using UnityEngine;

public class LevelButtonControl : MonoBehaviour {
	UIButton thisButton;
	EnemySpawner controller;
	// Use this for initialization
	void Start () {
		thisButton = gameObject.GetComponent<UIButton>();
		controller = Camera.main.gameObject.GetComponent<EnemySpawner>();
		// A missing key reads as 0, which disables the button.
		int key = PlayerPrefs.GetInt(gameObject.name);

		//check the play prefs for something that has the key string of the game object
		//if the key is 1, then enable the button
		//if the key is 0, button is disabled
		if (key == 1) {
			thisButton.enabled = true;
		}
		else{
			thisButton.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Only LEVEL1 is handled; other names do nothing.
	/// </summary>
	void OnClick(){
		switch(gameObject.name){
		case "LEVEL1":
			controller.Level(1); 
			break;
		}
	}
}
