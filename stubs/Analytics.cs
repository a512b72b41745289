// Stand-in for the analytics service: nothing is sent; it logs the screen.
using UnityEngine;

public static class Analytics {
	public static void changeScreen(string name) { Debug.Log("analytics: screen " + name); }
}
