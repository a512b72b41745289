using UnityEngine;
using Xunit;

public class JobTests {
	[Fact]
	public void NewGameShowsTheTutorialFirstThenStartsLevelOne() {
		var scene = Play.Start();
		scene.Do("click NewGame");
		Assert.Contains("tutorial in", scene.Do("show"));
		Assert.False(EnemySpawner.SPAWNENEMIES);

		scene.Do("click NewGame");
		var shown = scene.Do("show");
		Assert.Contains("label Level 1", shown);
		Assert.Contains("tutorial out", shown);
		scene.Do("wait 1.1");
		Assert.Contains("label \n", scene.Do("show"));
		scene.Do("wait 3");
		Assert.Contains("enemy ", scene.Do("show"));
	}
}
