using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Game state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scene as a player would.</summary>
static class Play {
	/// <summary>A new run whose saved keys are the given lines.</summary>
	public static Scene Start(bool phone = false, params string[] keys) {
		PlayerPrefs.path = Path.GetTempFileName();
		File.WriteAllLines(PlayerPrefs.path, keys);
		return new Scene(phone);
	}

	/// <summary>Past the tutorial into level 1.</summary>
	public static Scene Level1(bool phone = false) {
		var scene = Start(phone, "TutRun=0");
		scene.Do("click NewGame");
		return scene;
	}

	public static GameObject[] Enemies() { return GameObject.FindGameObjectsWithTag("ragdoll"); }

	/// <summary>Grabs the enemy, drags it to the top of the screen, holds it there and lets go.</summary>
	public static void Fling(Scene scene, GameObject enemy) {
		var p = Camera.main.WorldToScreenPoint(enemy.transform.position);
		scene.Do($"press {(int)p.x} {(int)p.y}");
		scene.Do($"move {(int)p.x} 560");
		scene.Do("wait 0.2");
		scene.Do("release");
	}

	/// <summary>Waits in steps of 0.1 s until the condition holds, at most the given seconds.</summary>
	public static bool Until(Scene scene, Func<bool> condition, float seconds) {
		for (float t = 0; t < seconds && !condition(); t += 0.1f) scene.Do("wait 0.1");
		return condition();
	}

	public static UIButton Button(string name) { return GameObject.Find(name).GetComponent<UIButton>(); }

	public static PlayerController Walker(Func<PlayerController, bool> condition) {
		return Enemies().Select(e => e.GetComponent<PlayerController>()).FirstOrDefault(e => !e.flying && condition(e));
	}
}
