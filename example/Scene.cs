// The start: it does the engine's part for the game's scripts. It builds the scene in code (blank
// placeholders stand for art), runs frames of 1/60 s and turns typed commands into clicks, the
// mouse (in the editor) or touches (on a phone).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public class Scene {
	public const float FrameTime = 1 / 60f;
	public readonly EnemySpawner spawner;
	readonly bool phone;
	readonly TweenPosition hud, shop, lose;
	readonly GameObject tutorial;
	readonly UISlider health;
	readonly UILabel money, killed;
	readonly InvEquipment equipment;

	/// <summary>Builds the scene and runs its first frame; on a phone the input is touches.</summary>
	public Scene(bool phone) {
		// Comes first: tests build many Scenes in one process, and each one must begin from
		// Engine's reset state.
		Engine.Reset();
		this.phone = phone;
		// Both are set together, so scripts see either the editor or an Android phone, never a
		// mix.
		Application.isEditor = !phone;
		Application.platform = phone ? RuntimePlatform.Android : RuntimePlatform.LinuxEditor;

		// The field runs along x to the castle at +x, in lanes along z; the ground's top is y 0.
		var camera = Make("Main Camera", "MainCamera", new Vector3(-1, 3, -12));
		camera.AddComponent<Camera>();
		spawner = camera.AddComponent<EnemySpawner>();
		camera.AddComponent<TouchController>();
		camera.AddComponent<GlobalVariables>();
		// A box centred at y -5 with height 10 spans y -10 to 0, so the ground's top is y 0.
		Box(Make("Ground", "ground", new Vector3(-4, -5, 2.25f)), new Vector3(16, 10, 12));
		// The castle spans x 4 to 8 and y -10 to 4; AboveCastle spans y 4 to 5 and rests on it.
		Box(Make("Castle", "castle", new Vector3(6, -3, 2.25f)), new Vector3(4, 14, 12));
		Box(Make("AboveCastle", "aboveCastle", new Vector3(7, 4.5f, 2.25f)), new Vector3(2, 1, 12));
		Make("ShootLocation", "shootLocation", new Vector3(5, 2, 2.25f));
		// Four lanes 1.5 apart. Their middle, (0 + 4.5) / 2 = 2.25, is the z every field object is
		// centred on. Spawning at y 0.1 puts an enemy's box bottom at 0.1 + 0.4 - 0.5 = 0, on the
		// ground.
		spawner.Spawner = new[] { 0f, 1.5f, 3, 4.5f }.Select(z => Make("Spawn", null, new Vector3(-10, 0.1f, z))).ToArray();

		// Objects made with prefab true are templates that the game's scripts clone; tests find
		// the clones by their "(Clone)" suffix.
		var blood = Make("Blood", null, Vector3.zero, true);
		var dieSound = Make("DieSound", null, Vector3.zero, true);
		dieSound.AddComponent<AudioSource>();
		dieSound.AddComponent<DestroySound>();
		var shot = Make("Shot", null, Vector3.zero, true);
		shot.AddComponent<AmmoTravel>();
		spawner.Enemies = new[] { Enemy("Walker", false, blood, dieSound, shot), Enemy("Flyer", true, blood, dieSound, shot) };

		spawner.wallBarrier = Make("Wall", "wallBarrier", Vector3.zero, true);
		spawner.wallBarrier.AddComponent<Obstacles>();
		// The wall is solid, so walkers halt at it. The moat, spikes and cannon ball are triggers,
		// which report contact without blocking.
		Box(spawner.wallBarrier, new Vector3(0.5f, 0.8f, 12), new Vector3(0, 0.4f, 0));
		spawner.moatObject = Make("Moat", "moat", Vector3.zero, true);
		spawner.moatObject.AddComponent<Obstacles>();
		Box(spawner.moatObject, new Vector3(2, 0.2f, 12), Vector3.zero, true);
		spawner.Spike = Make("Spikes", "spikes", Vector3.zero, true);
		spawner.Spike.AddComponent<Spikes>();
		Box(spawner.Spike, new Vector3(1, 0.2f, 12), Vector3.zero, true);
		spawner.wallPosition = new Vector3(0, 0, 2.25f);
		spawner.moatPosition = new Vector3(-2, 0, 2.25f);
		spawner.spikePosition = new Vector3(-4, 0, 2.25f);
		// A scene object, not a prefab: Show counts the temple as placed while it is active.
		spawner.templeObj = Make("TempleBuilding", null, new Vector3(7, 5, 6));
		var ball = Make("CannonBall", null, Vector3.zero, true);
		ball.AddComponent<CannonBall>();
		Box(ball, new Vector3(0.3f, 0.3f, 0.3f), Vector3.zero, true);
		Make("Turret", null, new Vector3(5, 4.5f, 2.25f)).AddComponent<Archer>().Arrow = ball;

		// The interface: a button per handler of EnemySpawner, named after it, wired to it.
		spawner.levelLabel = Make("LevelLabel", null, Vector3.zero).AddComponent<UILabel>();
		hud = Panel("HUD", true);
		shop = Panel("ShopPanel", false);
		lose = Panel("Lose", false);
		spawner.hp = Panel("HP", false);
		spawner.pickup = shop.gameObject;
		spawner.HUD = hud.gameObject;
		spawner.lose = lose.gameObject;
		spawner.warningBox = Make("WarningBox", null, Vector3.zero);
		spawner.Tut = tutorial = Make("Tutorial", null, Vector3.zero);
		tutorial.SetActive(false);
		health = Counter("HealthBar", "healthBar").AddComponent<UISlider>();
		money = Counter("Money", "moneyCounter").AddComponent<UILabel>();
		killed = Counter("Killed", "enemyKilled").AddComponent<UILabel>();
		// Each public, parameterless method declared on EnemySpawner becomes a button of the same
		// name, so renaming a handler renames the command that clicks it. Binding to Action throws
		// if such a method returns a value.
		foreach (var handler in typeof(EnemySpawner).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(m => m.GetParameters().Length == 0))
			Make(handler.Name, null, Vector3.zero).AddComponent<UIButton>().onClick = (Action)Delegate.CreateDelegate(typeof(Action), spawner, handler);
		// These are found only after the loop has made them. A name with no matching handler gives
		// null, and the AddComponent below then throws.
		spawner.wallbutton = GameObject.Find("Walls");
		spawner.moatbutton = GameObject.Find("Moat");
		spawner.spikebutton = GameObject.Find("Spikes");
		spawner.templeButton = GameObject.Find("Temple");
		spawner.repairbutton = GameObject.Find("RepairCastle");
		spawner.cannonbutton = GameObject.Find("Cannon");
		spawner.destructionbutton = GameObject.Find("DemolitionLab");
		spawner.destructionbutton.tag = "demolitionButton";
		foreach (var button in new[] { spawner.wallbutton, spawner.moatbutton, spawner.spikebutton, spawner.destructionbutton })
			button.AddComponent<DisableButton>();
		var level1 = Make("LEVEL1", null, Vector3.zero);
		level1.AddComponent<UIButton>();
		level1.AddComponent<LevelButtonControl>();

		// A corner of NGUI's inventory examples, off the field: a database, a figure that equips
		// items at its attachment points, a button that equips one at random, and two item slots.
		var weapon = InvBaseItem.Slot.Weapon;
		// Tests rely on this list order giving the IDs 0 Sword, 1 Axe, 2 Helmet and 3 Staff; only
		// the Staff has no model.
		var items = Make("ItemDatabase", null, Vector3.zero).AddComponent<InvDatabase>().items;
		items.AddRange(new[] { Item("Sword", weapon, true), Item("Axe", weapon, true), Item("Helmet", InvBaseItem.Slot.Head, true), Item("Staff", weapon, false) });
		var figure = Make("Figure", null, new Vector3(-30, 0, 0));
		equipment = figure.AddComponent<InvEquipment>();
		// 99 matches no item, so equipping also runs into an ID that cannot be resolved.
		figure.AddComponent<EquipItems>().itemIDs = new[] { 0, 2, 99 };
		foreach (var slot in new[] { weapon, InvBaseItem.Slot.Head }) {
			var point = Make(slot + "Point", null, figure.transform.position + new Vector3(0, 1, 0)).AddComponent<InvAttachmentPoint>();
			point.slot = slot;
			point.transform.parent = figure.transform;
		}
		Make("EquipRandomItem", null, Vector3.zero).AddComponent<EquipRandomItem>().equipment = equipment;
		var storage = Make("Storage", null, Vector3.zero).AddComponent<UIItemStorage>();
		storage.items.Add(new InvGameItem(1, items[1]));
		var equipmentSlot = Make("EquipmentSlot", null, Vector3.zero).AddComponent<UIEquipmentSlot>();
		equipmentSlot.equipment = equipment;
		equipmentSlot.slot = weapon;
		equipmentSlot.label = equipmentSlot.gameObject.AddComponent<UILabel>();
		var storageSlot = Make("StorageSlot", null, Vector3.zero).AddComponent<UIStorageSlot>();
		storageSlot.storage = storage;
		storageSlot.label = storageSlot.gameObject.AddComponent<UILabel>();
		// held is static and outlives a Scene, so it is cleared for each new one.
		UIItemSlot.held = null;

		Frames(1);
	}

	static GameObject Make(string name, string tag, Vector3 position, bool prefab = false) {
		var o = prefab ? GameObject.Prefab(name) : new GameObject(name);
		// A null tag keeps the object's default tag.
		o.tag = tag ?? o.tag;
		o.transform.position = position;
		return o;
	}

	static void Box(GameObject o, Vector3 size, Vector3 center = default(Vector3), bool trigger = false) {
		var box = o.AddComponent<Collider>();
		box.size = size;
		box.center = center;
		box.isTrigger = trigger;
	}

	/// <summary>An enemy 1 unit wide whose feet stand 0.1 above the bottom of its box.</summary>
	static GameObject Enemy(string name, bool flying, GameObject blood, GameObject dieSound, GameObject shot) {
		var o = Make(name, "ragdoll", Vector3.zero, true);
		var enemy = o.AddComponent<PlayerController>();
		enemy.flying = flying;
		enemy.deathCounter = 1;
		enemy.idleAnimation = "idle";
		enemy.attackAnimation = "attack";
		enemy.deathAnimation = "death";
		enemy.bloodEffect = blood;
		enemy.dieSound = dieSound;
		enemy.shootingPrefab = shot;
		o.AddComponent<Rigidbody>();
		Box(o, Vector3.one, new Vector3(0, 0.4f, 0));
		var animation = o.AddComponent<Animation>();
		animation.AddClip("idle", 1);
		animation.AddClip("attack", 0.5f);
		animation.AddClip("death", 1);
		return o;
	}

	/// <summary>A base item of levels 1 to 10; its attachment, where it has one, is a blank placeholder.</summary>
	static InvBaseItem Item(string name, InvBaseItem.Slot slot, bool attachment) {
		return new InvBaseItem { name = name, slot = slot, maxItemLevel = 10, attachment = attachment ? Make(name + "Model", null, Vector3.zero, true) : null };
	}

	static TweenPosition Panel(string name, bool shown) {
		var panel = Make(name, null, Vector3.zero).AddComponent<TweenPosition>();
		// A panel is out at y -1000 and in at its to position; Place tells the two apart.
		panel.from = new Vector3(0, -1000, 0);
		if (shown) panel.PlayForward();
		else panel.PlayReverse();
		return panel;
	}

	static GameObject Counter(string name, string tag) {
		var o = Make(name, tag, Vector3.zero);
		o.AddComponent<HealthBar>();
		return o;
	}

	/// <summary>Runs one command; `show` returns its lines.</summary>
	public string Do(string command) {
		// Empty entries are dropped, so a blank line has no first word, matches no case and
		// returns "". click and wait need a second word, or words[1] throws.
		var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault()) {
		case "click":
			// An unknown name clicks nothing, but a frame still runs.
			GameObject.Find(words[1])?.SendMessage("OnClick");
			Frames(1);
			break;
		case "press": Feed(TouchPhase.Began, words); break;
		case "move": Feed(TouchPhase.Moved, words); break;
		case "release": Feed(TouchPhase.Ended, words); break;
		// Seconds become whole frames: wait 1.1 runs 66 frames and wait 0.1 runs 6. Less than half
		// a frame runs none.
		case "wait": Frames((int)Math.Round(Number(words[1]) / FrameTime)); break;
		case "show": return Show();
		case "quit": Application.Quit(); break;
		}
		return "";
	}

	/// <summary>
	/// Invariant culture, so "0.5" parses the same under any locale.
	/// </summary>
	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	void Feed(TouchPhase phase, string[] words) {
		// Without coordinates, the last position is kept.
		if (words.Length > 2) Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
		Input.mouseHeld = phase != TouchPhase.Ended;
		Input.mouseUp = !Input.mouseHeld;
		// Only a phone gets touches; in the editor the mouse alone carries the input.
		if (phone) Input.touches = new[] { new Touch { phase = phase, position = Input.mousePosition } };
		Frames(1);
	}

	/// <summary>Runs frames; a touch held still is Stationary, an ended one is gone, a released button is up once.</summary>
	void Frames(int count) {
		// Stops early once a command has quit the game.
		for (int i = 0; i < count && !Application.quitting; i++) {
			Engine.Frame(FrameTime);
			// Cleared after the first frame, so a release reads as up for exactly one frame. Each
			// touch likewise keeps Began, Moved or Ended for one frame, then becomes Stationary or
			// is dropped.
			Input.mouseUp = false;
			Input.touches = Input.touches.Where(t => t.phase != TouchPhase.Ended).Select(t => new Touch { phase = TouchPhase.Stationary, position = t.position }).ToArray();
		}
	}

	string Show() {
		var s = new StringBuilder();
		s.AppendLine("level " + EnemySpawner.LEVEL);
		s.AppendLine("left " + EnemySpawner.NUMBEROFENEMIESLEFT);
		s.AppendLine("label " + spawner.levelLabel.text);
		s.AppendLine("money " + money.text);
		s.AppendLine("killed " + killed.text);
		// Up to three decimals with no trailing zeros: 0.5 shows as "0.5" and 1 as "1".
		s.AppendLine("health " + health.value.ToString("0.###", CultureInfo.InvariantCulture));
		s.AppendLine("panels HUD " + Place(hud) + " shop " + Place(shop) + " lose " + Place(lose) + " tutorial " + (tutorial.activeSelf ? "in" : "out"));
		s.AppendLine("placed" + (GameObject.FindGameObjectWithTag("wallBarrier") != null ? " wall" : "") + (GameObject.FindGameObjectWithTag("moat") != null ? " moat" : "")
			+ (GameObject.FindGameObjectWithTag("spikes") != null ? " spikes" : "") + (spawner.templeObj.activeSelf ? " temple" : "") + (Archer.CannonActive ? " cannon" : ""));
		s.AppendLine("sound " + (AudioListener.pause ? "off" : "on"));
		foreach (var enemy in GameObject.FindGameObjectsWithTag("ragdoll")) {
			// These are screen coordinates, the same space press and move take, so a shown enemy
			// can be pressed.
			var p = Camera.main.WorldToScreenPoint(enemy.transform.position);
			s.AppendLine("enemy " + Math.Round(p.x) + " " + Math.Round(p.y));
		}
		foreach (var item in Enum.GetValues<InvBaseItem.Slot>().Select(equipment.GetItem).Where(i => i != null))
			s.AppendLine("equipped " + item.baseItem.slot + " " + item.name + " " + item.quality + " " + item.itemLevel);
		foreach (var point in UnityEngine.Object.FindObjectsOfType<InvAttachmentPoint>())
			s.AppendLine("point " + point.slot + " " + string.Join(" ", UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == point.transform).Select(t => t.gameObject.name)));
		foreach (var slot in UnityEngine.Object.FindObjectsOfType<UIItemSlot>())
			s.AppendLine("slot " + slot.gameObject.name + " " + slot.label.text);
		// With nothing held this prints "held " followed by an empty name.
		s.AppendLine("held " + UIItemSlot.held?.name);
		return s.ToString();
	}

	/// <summary>
	/// Exact equality: a panel that is still moving counts as out.
	/// </summary>
	static string Place(TweenPosition panel) { return panel.transform.localPosition.y == panel.to.y ? "in" : "out"; }

	static void Main(string[] args) {
		// An "Android" argument anywhere on the command line selects the phone.
		var scene = new Scene(args.Contains("Android"));
		string line;
		while (!Application.quitting && (line = Console.ReadLine()) != null) Console.Write(scene.Do(line));
	}
}
