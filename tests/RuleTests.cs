/*
 * Pins the numbers the jobs rest on: button prices, each level's spawn time and enemy count, one
 * obstacle at a time, and the effects of spikes, moat, cannon, temple and repair. Static fields
 * are set directly where that is quicker than playing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on.</summary>
public class RuleTests {
	[Fact]
	public void ShopButtonsNeedMoreMoneyThanThePrice() {
		var scene = Play.Level1();
		var names = new[] { "Spikes", "Walls", "Moat", "RepairCastle", "Temple", "Cannon", "DemolitionLab" };
		// Sets the money and a castle health of 50, clicks Shop, then reads each button's
		// isEnabled as 1 or 0 in the order of names.
		int[] Enabled(int money) {
			EnemySpawner.MONEY = money;
			EnemySpawner.CASTLEHEALTH = 50;
			scene.Do("click Shop");
			return names.Select(name => Play.Button(name).isEnabled ? 1 : 0).ToArray();
		}
		Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 0 }, Enabled(200));
		Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0 }, Enabled(750));
		Assert.Equal(new[] { 1, 1, 1, 0, 0, 0, 0 }, Enabled(2000));
		Assert.Equal(new[] { 1, 1, 1, 1, 0, 0, 0 }, Enabled(5000));
		Assert.Equal(new[] { 1, 1, 1, 1, 1, 0, 0 }, Enabled(8000));
		Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 0 }, Enabled(15000));
		// A button turns on only above its price: DemolitionLab at 15000 is off at 15000 and on at
		// 15001, and Cannon at 8000 is off at 8000.
		Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1 }, Enabled(15001));
	}

	/// <summary>
	/// Level 5 has spawnTime 1.4 and 13 enemies; levels 6, 11, 16 and 21 drop it to 1.0, 0.8, 0.6
	/// and 0.4.
	/// </summary>
	[Theory]
	[InlineData(5, 1.4f, 13)]
	[InlineData(6, 1.0f, 15)]
	[InlineData(11, 0.8f, 23)]
	[InlineData(16, 0.6f, 31)]
	[InlineData(21, 0.4f, 40)]
	public void EachLevelHasItsSpawnTimeAndCount(int level, float spawnTime, int count) {
		var scene = Play.Start(false, "SETPLAYERPREFS=0", "LEVELSTART=" + level);
		scene.Do("click ContinueGame");
		Assert.Equal((spawnTime, count), (scene.spawner.spawnTime, EnemySpawner.NUMBEROFENEMIESLEFT));
	}

	[Fact]
	public void OnlyOneObstacleStandsAtATime() {
		var scene = Play.Level1();
		EnemySpawner.MONEY = 750;
		scene.Do("click Walls");
		Assert.Contains("placed\n", scene.Do("show"));
		scene.Do("click AddMoney");
		scene.Do("click Spikes");
		// 750 buys no wall. After AddMoney brings 200750, Spikes at 200 stands and Walls and Moat
		// are refused, which leaves 200550.
		scene.Do("click Walls");
		scene.Do("click Moat");
		Assert.Contains("placed spikes\n", scene.Do("show"));
		Assert.Equal(200750 - 200, EnemySpawner.MONEY);
	}

	[Fact]
	public void SpikesKillWhatEntersAndWearOutAfterFour() {
		var scene = Play.Level1();
		scene.Do("click AddMoney");
		scene.Do("click Spikes");
		Assert.True(Play.Until(scene, () => EnemySpawner.ENEMYKILLED == 3, 30));
		Assert.Contains("placed spikes", scene.Do("show"));
		Assert.True(Play.Until(scene, () => !EnemySpawner.SPIKEPRESENT, 30));
		// The spikes must still stand after 3 kills and be gone after exactly 4.
		Assert.Equal(4, EnemySpawner.ENEMYKILLED);
		Assert.Contains("placed\n", scene.Do("show"));
	}

	[Fact]
	public void TheMoatSlowsWalkersAndGoesWhenTheLevelEnds() {
		var scene = Play.Level1();
		scene.Do("click AddMoney");
		scene.Do("click Moat");
		PlayerController walker = null;
		Assert.True(Play.Until(scene, () => (walker = Play.Walker(w => w.transform.position.x < -4)) != null, 10));
		float speed = walker.movspeed;
		Assert.True(Play.Until(scene, () => walker.transform.position.x > -1, 20));
		// A walker seen beyond x -4 must move at a third of its speed once it is past x -1.
		Assert.Equal(speed / 3, walker.movspeed);

		Assert.True(Play.Until(scene, () => {
			scene.Do("click DemolitionLab");
			scene.Do("click Destroy");
			return EnemySpawner.NUMBEROFENEMIESLEFT <= 0;
		}, 20));
		scene.Do("wait 0.1");
		Assert.Contains("placed\n", scene.Do("show"));
	}

	[Fact]
	public void TwoCannonBallsKillAnEnemy() {
		var scene = Play.Level1();
		scene.Do("click AddMoney");
		scene.Do("click Cannon");
		PlayerController target = null;
		// Waits for an enemy at health 50, then expects it to die within 4 s and add one kill.
		Assert.True(Play.Until(scene, () => (target = Play.Enemies().Select(e => e.GetComponent<PlayerController>()).FirstOrDefault(e => e.EnemyHealth == 50)) != null, 10));
		int killed = EnemySpawner.ENEMYKILLED;
		Assert.True(Play.Until(scene, () => target == null, 4));
		Assert.Equal(killed + 1, EnemySpawner.ENEMYKILLED);
	}

	[Fact]
	public void TheTempleHealsTheCastle() {
		var scene = Play.Level1();
		scene.Do("wait 8");
		// The pause keeps enemies from doing damage, so the 1 s wait measures only the temple's
		// healing of about 0.3.
		scene.Do("click Pause");
		float health = EnemySpawner.CASTLEHEALTH;
		Assert.True(health < 100);
		scene.Do("click AddMoney");
		scene.Do("click Temple");
		scene.Do("wait 1");
		Assert.InRange(EnemySpawner.CASTLEHEALTH, health + 0.29f, health + 0.32f);
		Assert.Contains("temple", scene.Do("show"));
	}

	[Fact]
	public void RepairAdds50BelowHalfAndFillsOtherwise() {
		var scene = Play.Level1();
		EnemySpawner.CASTLEHEALTH = 30;
		scene.Do("click AddMoney");
		scene.Do("click RepairCastle");
		// At 30, below half, repair gives 80 and costs 2000 (200000 to 198000); at 70 it fills to
		// 100.
		Assert.Equal(80, EnemySpawner.CASTLEHEALTH);
		Assert.Equal(198000, EnemySpawner.MONEY);
		Assert.Equal(0, GameObject.Find("HP").transform.localPosition.y);
		EnemySpawner.CASTLEHEALTH = 70;
		scene.Do("click RepairCastle");
		Assert.Equal(100, EnemySpawner.CASTLEHEALTH);
	}
}
