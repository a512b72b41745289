/*
 * Plays the game's jobs through the Play helpers: starting, the waves of walkers and flyers,
 * flinging enemies, the shop and its obstacles, saving, pausing and the menus. Results are read
 * from static fields such as those on EnemySpawner, and Play.Level1 starts past the tutorial.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game's jobs, played through the example's scene.</summary>
public class JobTests {
	[Fact]
	public void NewGameShowsTheTutorialFirstThenStartsLevelOne() {
		var scene = Play.Start();
		// The first NewGame only brings the tutorial in and keeps spawning off; a second click
		// starts level 1.
		scene.Do("click NewGame");
		Assert.Contains("tutorial in", scene.Do("show"));
		Assert.False(EnemySpawner.SPAWNENEMIES);

		scene.Do("click NewGame");
		var shown = scene.Do("show");
		Assert.Contains("label Level 1", shown);
		Assert.Contains("tutorial out", shown);
		// The level label clears within 1.1 s, and the first enemy appears within 3 s after that.
		scene.Do("wait 1.1");
		Assert.Contains("label \n", scene.Do("show"));
		scene.Do("wait 3");
		Assert.Contains("enemy ", scene.Do("show"));
	}

	[Fact]
	public void WalkersAttackTheCastleAndFlyersHoldAtItAndShoot() {
		var scene = Play.Level1();
		scene.Do("wait 12");
		Assert.True(EnemySpawner.CASTLEHEALTH < 100);
		// Walkers are expected to get past x 2.5 and play "attack", while flyers hover at y 1
		// between x 2.9 and 3.2.
		Assert.NotNull(Play.Walker(w => w.transform.position.x > 2.5f && w.animation.IsPlaying("attack")));
		var flyers = Play.Enemies().Where(e => e.GetComponent<PlayerController>().flying).Select(e => e.transform.position);
		Assert.Contains(flyers, p => p.y == 1 && p.x > 2.9f && p.x < 3.2f);
		var target = GameObject.FindGameObjectWithTag("shootLocation").transform.position;
		Assert.Contains(Object.FindObjectsOfType<AmmoTravel>(), shot => Vector3.Distance(shot.transform.position, target) < 0.01f);
	}

	[Theory, InlineData(false), InlineData(true)]
	public void AnEnemyFlungHighDiesWhereItLands(bool phone) {
		var scene = Play.Level1(phone);
		scene.Do("wait 2");
		var enemy = Play.Enemies().Single();
		Play.Fling(scene, enemy);
		// Dragging to screen row 560 lifts the enemy above y 7, and the fall must kill it within 4
		// s.
		Assert.True(enemy.transform.position.y > 7);
		Assert.True(Play.Until(scene, () => enemy == null, 4));
		// Level 1 starts with 6 enemies and money 0, so one kill leaves 5 and pays 60.
		Assert.Equal((60, 1, 5), (EnemySpawner.MONEY, EnemySpawner.ENEMYKILLED, EnemySpawner.NUMBEROFENEMIESLEFT));
		Assert.NotNull(GameObject.Find("Blood(Clone)"));
		var sound = GameObject.Find("DieSound(Clone)");
		Assert.NotNull(sound);
		scene.Do("wait 1.1");
		// Unity's == treats destroyed objects as null, so the die sound is expected to be gone
		// after 1.1 s.
		Assert.True(sound == null);
	}

	[Fact]
	public void KillingEveryEnemyOpensTheShopAndContinueStartsTheNextLevel() {
		var scene = Play.Level1();
		// Flings every enemy once a second for up to 60 s and stops as soon as none are left.
		for (int i = 0; i < 60 && EnemySpawner.NUMBEROFENEMIESLEFT > 0; i++) {
			scene.Do("wait 1");
			foreach (var enemy in Play.Enemies()) Play.Fling(scene, enemy);
		}
		Assert.Equal(0, EnemySpawner.NUMBEROFENEMIESLEFT);
		scene.Do("wait 0.1");
		Assert.Contains("panels HUD out shop in", scene.Do("show"));
		Assert.Empty(Play.Enemies());
		// Six kills at 60 give 360, which is above the 200 that Spikes needs; RuleTests shows that
		// 750 is still too little for Walls.
		Assert.True(Play.Button("Spikes").isEnabled);
		Assert.False(Play.Button("Walls").isEnabled);

		scene.Do("click Continue");
		Assert.Contains("shop out", scene.Do("show"));
		// Continue moves to level 2 with 8 enemies and none on the field yet.
		Assert.Equal((2, 8), (EnemySpawner.LEVEL, EnemySpawner.NUMBEROFENEMIESLEFT));
		Assert.Empty(Play.Enemies());
	}

	[Fact]
	public void TheLevelIsLostWhenHealthRunsOut() {
		var scene = Play.Level1();
		Assert.True(Play.Until(scene, () => EnemySpawner.CASTLEHEALTH <= 0, 90));
		scene.Do("wait 0.1");
		Assert.Contains("panels HUD out shop out lose in", scene.Do("show"));
		Assert.True(EnemySpawner.PAUSE);
		float health = EnemySpawner.CASTLEHEALTH;
		scene.Do("wait 2");
		Assert.Equal(health, EnemySpawner.CASTLEHEALTH);
	}

	[Fact]
	public void TheShopSellsForItsPriceAndNothingWithoutTheMoney() {
		var scene = Play.Level1();
		foreach (var item in new[] { "Walls", "Moat", "Spikes", "Temple", "RepairCastle", "Cannon", "DemolitionLab" })
			scene.Do("click " + item);
		Assert.Contains("money 0\n", scene.Do("show"));
		Assert.Contains("placed\n", scene.Do("show"));

		scene.Do("click AddMoney");
		scene.Do("click Temple");
		scene.Do("click Cannon");
		scene.Do("click DemolitionLab");
		scene.Do("click Spikes");
		// AddMoney gives 200000; Temple 5000, Cannon 8000, DemolitionLab 15000 and Spikes 200
		// leave 171800.
		Assert.Equal(200000 - 5000 - 8000 - 15000 - 200, EnemySpawner.MONEY);
		Assert.Contains("placed spikes temple cannon", scene.Do("show"));
		Assert.True(EnemySpawner.DEMOLITIONACTIVE);

		Assert.True(Play.Until(scene, () => Play.Enemies().Length > 0, 5));
		var enemies = Play.Enemies();
		int money = EnemySpawner.MONEY;
		scene.Do("click Destroy");
		Assert.All(enemies, enemy => Assert.True(enemy == null));
		// Destroy is expected to remove every enemy present, pay 60 + 60 for each one (3 enemies
		// add 360), and use up the demolition.
		Assert.Equal(money + enemies.Length * (60 + 60), EnemySpawner.MONEY);
		Assert.False(EnemySpawner.DEMOLITIONACTIVE);
	}

	[Fact]
	public void TheWallStopsWalkersAndGoesWhenItsHealthRunsOut() {
		var scene = Play.Level1();
		scene.Do("click AddMoney");
		scene.Do("click Walls");
		Assert.Contains("placed wall", scene.Do("show"));
		Assert.True(Play.Until(scene, () => Play.Walker(w => w.animation.IsPlaying("attack")) != null, 10));
		// The wall holds walkers between x -1.5 and -0.7, where they attack it.
		Assert.InRange(Play.Walker(w => w.animation.IsPlaying("attack")).transform.position.x, -1.5f, -0.7f);
		Assert.True(Obstacles.WallBarrierHealth < 100);
		// Buys a castle repair on each 0.1 s step while it waits up to 90 s for the wall to fall.
		Assert.True(Play.Until(scene, () => {
			scene.Do("click AddMoney");
			scene.Do("click RepairCastle");
			return !EnemySpawner.WALLPRESENT;
		}, 90));
		Assert.True(Obstacles.WallBarrierHealth <= 0);
		Assert.Contains("placed\n", scene.Do("show"));
	}

	[Fact]
	public void SaveExitAndContinueGameResumeTheSavedLevelAndMoney() {
		var scene = Play.Start(false, "SETPLAYERPREFS=0", "LEVELSTART=3", "MONEYSTART=900");
		// 900 + 200000 = 200900 is saved; RestartLevel then returns to that 200900 and drops the
		// second AddMoney.
		scene.Do("click ContinueGame");
		Assert.Equal((3, 900), (EnemySpawner.LEVEL, EnemySpawner.MONEY));
		scene.Do("click AddMoney");
		scene.Do("click Save");
		Assert.Contains("MONEYSTART=200900", File.ReadAllText(PlayerPrefs.path));
		scene.Do("click AddMoney");
		scene.Do("click RestartLevel");
		Assert.Equal((3, 200900), (EnemySpawner.LEVEL, EnemySpawner.MONEY));

		scene.Do("click MainMenu");
		// MainMenu sets the enemy count to -1 and stops spawning.
		Assert.Equal(-1, EnemySpawner.NUMBEROFENEMIESLEFT);
		Assert.False(EnemySpawner.SPAWNENEMIES);
		scene.Do("click AddMoney");
		// Exit after one more AddMoney is expected to save 400900. A new Scene reads that value
		// back because PlayerPrefs.path still names the same file.
		scene.Do("click Exit");
		Assert.True(Application.quitting);

		new Scene(false).Do("click ContinueGame");
		Assert.Equal((3, 400900), (EnemySpawner.LEVEL, EnemySpawner.MONEY));
	}

	[Fact]
	public void PauseStopsTheGameAndResumeGoesOn() {
		var scene = Play.Level1();
		scene.Do("wait 2");
		scene.Do("click Pause");
		float health = EnemySpawner.CASTLEHEALTH;
		int count = Play.Enemies().Length;
		scene.Do("wait 8");
		// Eight seconds of pause leave health and enemy count unchanged; four seconds after Resume
		// bring more enemies and more damage.
		Assert.Equal((health, count), (EnemySpawner.CASTLEHEALTH, Play.Enemies().Length));
		scene.Do("click Resume");
		scene.Do("wait 4");
		Assert.True(Play.Enemies().Length > count);
		Assert.True(EnemySpawner.CASTLEHEALTH < health);
	}

	[Fact]
	public void TheHudFollowsHealthMoneyAndKills() {
		var scene = Play.Level1();
		scene.Do("click AddMoney");
		scene.Do("click DemolitionLab");
		scene.Do("wait 10");
		scene.Do("click Destroy");
		var shown = scene.Do("show");
		Assert.Contains("money " + EnemySpawner.MONEY + "\n", shown);
		Assert.Contains("killed " + EnemySpawner.ENEMYKILLED + "\n", shown);
		Assert.True(EnemySpawner.CASTLEHEALTH < 100);
		// The health bar shows health over 100, so a health of 80 shows as 0.8.
		Assert.Equal(EnemySpawner.CASTLEHEALTH / 100, GameObject.Find("HealthBar").GetComponent<UISlider>().value);
	}

	[Fact]
	public void ObstacleButtonsGreyOutWhileOneStandsAndDemolitionUnder15000() {
		var scene = Play.Level1();
		var buttons = new[] { "Walls", "Moat", "Spikes", "DemolitionLab" }.Select(Play.Button).ToArray();
		// Reads the components' enabled flag, not isEnabled as the shop tests do. At first only
		// DemolitionLab is off, and once the moat stands it alone is on.
		Assert.Equal(new[] { true, true, true, false }, buttons.Select(b => b.enabled));
		scene.Do("click AddMoney");
		scene.Do("click Moat");
		Assert.Equal(new[] { false, false, false, true }, buttons.Select(b => b.enabled));
	}

	[Fact]
	public void Level1IsEnabledByItsKeyAndStartsLevelOne() {
		Play.Start(false, "LEVEL1=0");
		// LEVEL1=0 turns the button off. With LEVEL1=1 it starts level 1 with 6 enemies, even
		// after continuing at level 4.
		Assert.False(Play.Button("LEVEL1").enabled);

		var scene = Play.Start(false, "LEVEL1=1", "SETPLAYERPREFS=0", "LEVELSTART=4");
		Assert.True(Play.Button("LEVEL1").enabled);
		scene.Do("click ContinueGame");
		scene.Do("click LEVEL1");
		Assert.Equal((1, 6), (EnemySpawner.LEVEL, EnemySpawner.NUMBEROFENEMIESLEFT));
		Assert.Contains("label Level 1", scene.Do("show"));
	}

	[Fact]
	public void TheFirstLaunchWritesTheDefaultKeysOnly() {
		Play.Start();
		// GetInt with a default of -1 tells a missing MONEYSTART from a written 0; the first
		// launch writes LEVELSTART 1 and MONEYSTART 0.
		Assert.Equal((true, 1, 0), (PlayerPrefs.HasKey("SETPLAYERPREFS"), PlayerPrefs.GetInt("LEVELSTART"), PlayerPrefs.GetInt("MONEYSTART", -1)));

		Play.Start(false, "SETPLAYERPREFS=0", "LEVELSTART=5");
		Assert.Equal((5, false), (PlayerPrefs.GetInt("LEVELSTART"), PlayerPrefs.HasKey("MONEYSTART")));
	}

	[Fact]
	public void ToogleSoundMutesAndUnmutesAndTheWarningCloses() {
		var scene = Play.Start();
		scene.Do("click ToogleSound");
		Assert.Contains("sound off", scene.Do("show"));
		scene.Do("click ToogleSound");
		Assert.Contains("sound on", scene.Do("show"));
		scene.Do("click turnOffWarning");
		Assert.Null(GameObject.Find("WarningBox"));
	}
}
