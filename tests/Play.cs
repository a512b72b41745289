using System.IO;
using UnityEngine;
using Xunit;

// Game state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scene with saved keys of its own.</summary>
static class Play {
	public static Scene Start(bool phone = false, string keys = "") {
		PlayerPrefs.path = Path.GetTempFileName();
		File.WriteAllText(PlayerPrefs.path, keys);
		return new Scene(phone);
	}

	/// <summary>Past the tutorial into level 1.</summary>
	public static Scene Level1(bool phone = false) {
		var scene = Start(phone, "TutRun=0");
		scene.Do("click NewGame");
		return scene;
	}
}
