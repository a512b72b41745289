using UnityEngine;

/// <summary>
/// Removes a one-shot sound object once its clip stops.
/// </summary>
public class DestroySound : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (!audio.isPlaying)
		{
			Destroy(gameObject);
		}	
	}
}
