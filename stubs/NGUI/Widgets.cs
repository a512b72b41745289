// Stand-in for the NGUI interface kit's widgets that the game's scripts touch. Nothing is drawn:
// each keeps the state that the scripts set and read.
using UnityEngine;

/// <summary>A click on the button's object runs its wired action only while it is enabled and isEnabled.</summary>
public class UIButton : MonoBehaviour {
	public bool isEnabled = true;
	/// <summary>Stands for the list of event delegates that the scene binds to the button.</summary>
	public System.Action onClick;

	void OnClick() {
		if (enabled && isEnabled && onClick != null) onClick();
	}
}

public class UILabel : MonoBehaviour {
	public string text = "";
}

public class UISlider : MonoBehaviour {
	/// <summary>0 to 1.</summary>
	public float value = 1;
}

/// <summary>Moves its panel to its shown place (to) or its hidden place (from), at once.</summary>
public class TweenPosition : MonoBehaviour {
	public Vector3 from, to;
	public void PlayForward() { transform.localPosition = to; }
	public void PlayReverse() { transform.localPosition = from; }
}

public static class NGUITools {
	/// <summary>Both ends included.</summary>
	public static int RandomRange(int min, int max) { return Random.Range(min, max + 1); }
}
