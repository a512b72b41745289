/*
 * Copies EnemySpawner's static castle health, money or kill count into the UI widget chosen by
 * this object's tag, reading the value again every frame.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour {

	UISlider slider;
	UILabel label;
	// Use this for initialization
	void Start () {
		if (gameObject.tag == "healthBar") {
			slider = gameObject.GetComponent<UISlider> ();
		}
		if (gameObject.tag == "moneyCounter" || gameObject.tag == "enemyKilled") {
			label = gameObject.GetComponent<UILabel> ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (gameObject.tag == "healthBar") {
			// CASTLEHEALTH runs from 0 to 100, so dividing by 100 gives the slider's 0–1 range;
			// health 50 shows the bar half full.
			slider.value = EnemySpawner.CASTLEHEALTH / 100;
		}
		if (gameObject.tag == "moneyCounter") {
			label.text = EnemySpawner.MONEY.ToString();
		}
		if (gameObject.tag == "enemyKilled") {
			label.text = EnemySpawner.ENEMYKILLED.ToString();
		}
	}
}
