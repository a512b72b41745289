using UnityEngine;

/// <summary>
/// Greys out a shop button while any obstacle is placed; the demolition button is also gated on
/// 15000 money.
/// </summary>
public class DisableButton : MonoBehaviour {
	UIButton button;
	// Use this for initialization
	void Start () {
		button = gameObject.GetComponent<UIButton>();
	}
	
	// Update is called once per frame
	void Update () {

		//other buttons
		if (EnemySpawner.MOATPRESENT || EnemySpawner.WALLPRESENT || EnemySpawner.SPIKEPRESENT){
			button.enabled = false;
		}
		else{
			button.enabled = true;
		}
		
		//disable demolition lab
		if (gameObject.tag == "demolitionButton"){
			if (EnemySpawner.MONEY < 15000){
				button.enabled = false;
			}
			else{
				button.enabled = true;
			}
		}

	}
}
