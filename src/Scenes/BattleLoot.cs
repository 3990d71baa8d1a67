using UnityEngine;
using P = BattleParts;

// The loot of the battlefield that is not on the landscape strips: a crow flying ahead of the hero
// and a creature walking on the ground (both come back after they are taken), and what the life
// meter's ankh answers. Built after the rest of the battle, as they find its camera and wave manager.
public static class BattleLoot {
	public static void Build(WaveManager wave) {
		wave.lifeMeterAnkh.gameObject.AddComponent<AnkhZoom>();

		GameObject crow = Wanderer("Crow", new Vector3(30, 4, 2), "crowFlying:0.6:loop,crowFallingReallyFast:1");
		LootObject crowLoot = BattlePrefabs.Loot(crow, QuestManager.Quest.QuestLootObject.Crow, 5, 10);
		crowLoot.isCrow = true;
		crowLoot.crowHorizSpeed = 2;
		crowLoot.crowArrow = P.Quad("CrowArrow", crow, new Vector3(0, 0, -0.2f), false);
		crowLoot.crowAmbientSound = Ambience(crow, "crowCaw");
		crowLoot.deathFeathersOneShot = P.Emitter("CrowFeathers", crow, Vector3.zero);
		crow.AddComponent<Crow>();

		GameObject creature = Wanderer("Creature", new Vector3(45, 0, 1.5f), "walk:1:loop,death:1");
		LootObject creatureLoot = BattlePrefabs.Loot(creature, QuestManager.Quest.QuestLootObject.Creature, 10, 30);
		creatureLoot.isCreature = true;
		creatureLoot.creatureHorizSpeed = 1;
		creatureLoot.creatureAmbientSound = Ambience(creature, "creatureGrunt");
		creatureLoot.deathFeathersOneShot = P.Emitter("CreatureBlood", creature, Vector3.zero);
		creature.AddComponent<Creature>();

		crow.SetActive(true);
		creature.SetActive(true);
	}

	// Turned half round, so that moving "forward" (-x in its own space) goes the hero's way.
	static GameObject Wanderer(string name, Vector3 position, string clips) {
		GameObject go = P.Root(name, position);
		go.transform.eulerAngles = new Vector3(0, 180, 0);
		P.Shown(go, true);
		P.Clips(go, clips).Play(clips.Substring(0, clips.IndexOf(':')));
		go.AddComponent<AudioSource>().clip = P.Sound(name + "Hit");
		return go;
	}

	static AudioSource Ambience(GameObject go, string clip) {
		AudioSource a = P.Node(go.name + "Ambience", go, Vector3.zero).AddComponent<AudioSource>();
		a.clip = P.Sound(clip);
		a.loop = true;
		return a;
	}
}
