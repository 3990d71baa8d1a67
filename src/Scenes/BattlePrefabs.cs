/*
 * Builds every prefab the battle instantiates, on the first Register call only, and registers each
 * under a Resources path. The hero goes at HeroPath, items under "ItemPrefabs/", and the invader,
 * loot and effects under "Battle/", the prefix Get() adds. Loot() is public so that scene objects,
 * such as BattleLoot's crow and creature, get the same loot parts without being prefabs. Items()
 * needs the inventory_en text asset to be loadable.
 */
using System;
using UnityEngine;
using P = BattleParts;

// The prefabs the battle instantiates (the hero, his items, the invader, loot, effects), registered once:
// prefabs are assets and outlive scene loads.
public static class BattlePrefabs {
	/// <summary>
	/// Also the marker that Register tests.
	/// </summary>
	public const string HeroPath = "Characters/Hero/HeroPrefab3";

	/// <summary>
	/// Parsed by BattleParts.Clips as name:seconds[:loop]. It holds every clip that BattleMoves
	/// names for the hero's actions, and the alternate mesh gets the same list.
	/// </summary>
	public const string HeroClips = "walk:1:loop,battleWalk1:1:loop,landing:3,fightingStance:1:loop,death1:2,death2:2,death3:2,death4:2," +
		"arrowBreak:1.5,lowArrow1:0.5,lowArrow2:1,stepThrust:1,leap:1.2,slash1:0.8,slash2:0.9,shieldBash:0.8,overheadSlash:1";

	public const string InvaderClips = "run:0.8:loop,asdfs:0.8:loop,runningRevised4Stabbing:0.8:loop,attack1:0.8,attack2:1,death1:1.5,death2:1.5,death3:1.5";

	public static void Register() {
		// Only the hero prefab is checked, so once it loads, a later call, such as one after a
		// scene reload, adds nothing.
		if (Resources.Load(HeroPath)) {
			return;
		}
		Hero();
		Items();
		Invader();
		Loot();
		// Lightning lasts 0.5 s, and blood and arrows 3 s. Only MetalSpark and BlankAudio carry an
		// AudioSource.
		P.Effect("LightningBolt1", 0.5f, false);
		P.Effect("LightningBolt2", 0.5f, false);
		P.Effect("BloodSplatter1", 3f, false);
		P.Effect("BloodSplatter2", 3f, false);
		P.Effect("BloodSmear", 3f, false);
		P.Effect("Arrows", 3f, false);
		P.Effect("MetalSpark", 1f, true);
		P.Effect("BlankAudio", 2f, true);
		// Starts hidden and, unlike the effects above, gets no SelfDelete.
		GameObject shieldArrow = P.Prefab("Battle/ShieldArrow", "ShieldArrow");
		P.Shown(shieldArrow, false);
		shieldArrow.AddComponent<ArrowInShield>();
	}

	public static GameObject Get(string name) {
		// Gives null when nothing GameObject-typed is registered at the path. It covers only
		// "Battle/" prefabs, not the hero or items.
		return Resources.Load("Battle/" + name) as GameObject;
	}

	static void Hero() {
		GameObject go = P.Prefab(HeroPath, "HeroPrefab3");
		Animation animation = P.Clips(go, HeroClips);
		go.AddComponent<AudioSource>();
		// Weapon, shield and helm parents are children of Bip01, the transform given as heroRoot,
		// so they move with it.
		GameObject root = P.Node("Bip01", go, Vector3.zero);
		GameObject alt = P.Node("HeroAltMesh", go, Vector3.zero);
		Animation altAnimation = P.Clips(alt, HeroClips);
		GameObject weaponParent = P.Node("WeaponParent", root, new Vector3(0.4f, 1f, 0));
		GameObject shieldParent = P.Node("ShieldParent", root, new Vector3(-0.2f, 1.1f, -0.3f));
		Hero hero = go.AddComponent<Hero>();
		hero.altAnimation = altAnimation;
		hero.heroRoot = root.transform;
		hero.blobShadow = P.Quad("HeroBlobShadow", go, Vector3.zero, true).transform;
		hero.bodyMeshes = new Hero.BodyMeshes { baseBody = Mesh("Body", go) };
		hero.capeMeshes = new Hero.CapeMeshes { baseCapeHoodUp = Mesh("CapeHoodUp", go), baseCapeHoodDown = Mesh("CapeHoodDown", go) };
		hero.armorMeshes = new Hero.ArmorMeshes {
			armorSet1 = Mesh("ArmorSet1", go), armorSet2 = Mesh("ArmorSet2", go), armorSet3 = Mesh("ArmorSet3", go),
			armorSet4 = Mesh("ArmorSet4", go), armorSet5 = Mesh("ArmorSet5", go), armorSet6 = Mesh("ArmorSet6", go),
			armorSet7 = Mesh("ArmorSet7", go), armorSet5Hood = Mesh("ArmorSet5Hood", go),
			regularBoots = Mesh("RegularBoots", go), legGuards = Mesh("LegGuards", go), wingedHelmet = Mesh("WingedHelmet", go),
			shoulderPiece = Mesh("ShoulderPiece", go), spikyPiece = Mesh("SpikyPiece", go), leftShoulder = Mesh("LeftShoulder", go)
		};
		hero.armorMaterialStrings = new Hero.ArmorMaterialStrings();
		hero.weaponParent = weaponParent.transform;
		hero.weaponTip = P.Node("WeaponTip", weaponParent, new Vector3(0, 1f, 0)).transform;
		hero.shieldParent = shieldParent.transform;
		hero.helmParent = P.Node("HelmParent", root, new Vector3(0, 1.7f, 0)).transform;
		hero.shieldArrowTargets = new Transform[3];
		for (int i = 0; i < 3; i++) {
			// Targets step 0.1 along x and y; target 2 sits at (0.2, 0.2, -0.1).
			hero.shieldArrowTargets[i] = P.Node("ShieldArrowTarget" + i, shieldParent, new Vector3(0.1f * i, 0.1f * i, -0.1f)).transform;
		}
		hero.footsteps = P.Node("Footsteps", go, Vector3.zero).AddComponent<AudioSource>();
		hero.footsteps.clip = P.Sound("footsteps");
		hero.footsteps.loop = true;
	}

	// Each mesh is an object of its own: the hero deletes the objects of the meshes his armour leaves unused.
	static Renderer Mesh(string name, GameObject hero) {
		// A hidden quad named "Hero" plus the name, such as HeroArmorSet1.
		return P.Quad("Hero" + name, hero, Vector3.zero, false);
	}

	// "ItemPrefabs/<uniqueName>" for every sword, shield and helm of the inventory.
	static void Items() {
		TextAsset csv = Resources.Load("inventory_en") as TextAsset;
		string[] lines = csv.text.Split('\n');
		// Row 0 is the header. Trim drops a trailing carriage return, and rows under nine columns,
		// such as an empty last line, are skipped along with armor.
		for (int i = 1; i < lines.Length; i++) {
			string[] cols = lines[i].Trim().Split(',');
			if (cols.Length < 9 || cols[1] == "armor") {
				continue;
			}
			// Column 0 is the unique name, 1 the kind (anything but sword or shield becomes a
			// Helm), 2 the gold cost and 8 the friendly name.
			GameObject go = P.Prefab("ItemPrefabs/" + cols[0], cols[0]);
			P.Shown(go, cols[0] != "helmetEmpty");
			EquipmentPiece piece = go.AddComponent<EquipmentPiece>();
			piece.type = cols[1] == "sword" ? EquipmentPiece.EquipmentType.Sword : cols[1] == "shield" ? EquipmentPiece.EquipmentType.Shield : EquipmentPiece.EquipmentType.Helm;
			piece.friendlyName = cols[8];
			// int.Parse throws on a cost that is not a whole number, ending Register before the
			// invader, loot and effects are built.
			piece.goldCost = int.Parse(cols[2]);
			if (cols[1] == "sword") {
				P.Emitter("RageGlow", go, new Vector3(0, 0.5f, 0));
			}
		}
	}

	static void Invader() {
		GameObject go = P.Prefab("Battle/Invader", "Invader");
		Animation animation = P.Clips(go, InvaderClips);
		GameObject root = P.Node("InvaderRoot", go, Vector3.zero);
		Enemy enemy = go.AddComponent<Enemy>();
		enemy.enemyAnimation = animation;
		enemy.enemyRoot = root.transform;
		enemy.blobShadow = P.Quad("InvaderBlobShadow", go, Vector3.zero, true).transform;
		enemy.defaultWalkSpeed = 4f;
		// Armors and helmets start shown, while weapons and shield start hidden. effectPoints 0
		// and 1 are shield then chest.
		enemy.armors = new GameObject[] { P.Quad("InvaderArmor1", root, Vector3.zero, true).gameObject, P.Quad("InvaderArmor2", root, Vector3.zero, true).gameObject };
		enemy.helmets = new GameObject[] { P.Quad("InvaderHelmet1", root, Vector3.zero, true).gameObject, P.Quad("InvaderHelmet2", root, Vector3.zero, true).gameObject };
		enemy.sword = P.Quad("InvaderSword", root, new Vector3(0.4f, 1f, 0), false);
		enemy.axe = P.Quad("InvaderAxe", root, new Vector3(0.4f, 1f, 0), false);
		enemy.spikedMace = P.Quad("InvaderSpikedMace", root, new Vector3(0.4f, 1f, 0), false);
		enemy.shield = P.Quad("InvaderShield", root, new Vector3(-0.3f, 1.1f, 0), false);
		enemy.shieldEffect = P.Quad("InvaderShieldGlow", enemy.shield.gameObject, Vector3.zero, false);
		enemy.squibs = new SquibSet[] { P.Squib("InvaderBlood", root, 2) };
		enemy.effectPoints = new Transform[] { P.Node("EffectPointShield", root, new Vector3(-0.3f, 1.1f, 0)).transform, P.Node("EffectPointChest", root, new Vector3(0, 1.2f, 0)).transform };
	}

	// Loot lying on the landscape strips: tapping it (its UIButton3D) takes it.
	static void Loot() {
		// The potions and the orb give no gold; the orb instead gives 1 to 3 orbs.
		LootPrefab("Purse", QuestManager.Quest.QuestLootObject.Purse, 5, 15);
		LootPrefab("LifePotion", QuestManager.Quest.QuestLootObject.LifePotion, 0, 0);
		LootPrefab("RagePotion", QuestManager.Quest.QuestLootObject.RagePotion, 0, 0);
		LootPrefab("Chest", QuestManager.Quest.QuestLootObject.Chest, 50, 100);
		LootPrefab("Amphora", QuestManager.Quest.QuestLootObject.Amphora, 20, 40);
		LootObject orb = LootPrefab("Orb", QuestManager.Quest.QuestLootObject.Orb, 0, 0);
		orb.minimumOrb = 1;
		orb.maximumOrb = 3;
	}

	public static LootObject LootPrefab(string name, QuestManager.Quest.QuestLootObject type, int minGold, int maxGold) {
		GameObject go = P.Prefab("Battle/" + name, name);
		P.Shown(go, true);
		go.AddComponent<AudioSource>();
		LootObject loot = Loot(go, type, minGold, maxGold);
		// Loot on the strips sparkles from the start, while loot built with Loot directly keeps
		// the spark off, as Emitter creates it.
		loot.lootSpark.emit = true;
		return loot;
	}

	// The loot's parts; tapping it (its UIButton3D) takes it.
	public static LootObject Loot(GameObject go, QuestManager.Quest.QuestLootObject type, int minGold, int maxGold) {
		// The message starts empty and the hint arrow emits at once. The button finds "Tapped" on
		// the loot by name, so renaming that method breaks tapping.
		LootObject loot = go.AddComponent<LootObject>();
		loot.objectType = type;
		loot.minumumGold = minGold;
		loot.maximumGold = maxGold;
		loot.message = P.Text(go.name + "Message", go, new Vector3(0, 1f, 0), "");
		loot.hintArrow = P.Emitter(go.name + "HintArrow", go, Vector3.zero);
		loot.hintArrow.emit = true;
		loot.lootSpark = P.Emitter(go.name + "Spark", go, Vector3.zero);
		loot.extraRenderers = new System.Collections.Generic.List<Renderer>();
		loot.goldFlySound = P.Sound("goldFly");
		UIButton3D button = go.AddComponent<UIButton3D>();
		button.scriptWithMethodToInvoke = loot;
		button.methodToInvoke = "Tapped";
		return loot;
	}
}
