using UnityEngine;

/// <summary>
/// Writes default save keys on the first launch only, marked by "SETPLAYERPREFS".
/// </summary>
public class GlobalVariables : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (!PlayerPrefs.HasKey("SETPLAYERPREFS"))
		{
			SetKeys ();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void SetKeys(){
		PlayerPrefs.SetInt ("SETPLAYERPREFS", 0);
		PlayerPrefs.SetInt ("LEVELSTART", 1);
		PlayerPrefs.SetInt ("MONEYSTART",0);
	}
}
