// The host's part: the scenes that Unity would load from its scene files, in build order (0 the menu,
// 1 the game), with the values an inspector would hold. The art is blank.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code. Engine.Load keeps Awake back until a builder returns, then
/// awakens every active behaviour.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// The build index is the list position, so LoadScene(0) runs Menu and LoadScene(1) runs
		// Game.
		SceneManager.scenes = new List<Action> { Menu, Game };
	}

	static void Menu()
	{
		GameObject menu = new GameObject("Main Menu");
		menu.AddComponent<AudioSource>();
		menu.AddComponent<LevelChanger>();
		RandomNames names = menu.AddComponent<RandomNames>();
		MainMenu main = menu.AddComponent<MainMenu>();
		main.randomNames = names;
		main.startSound = new AudioClip { name = "start" };
	}

	static void Game()
	{
		Transform canvas = new GameObject("World Canvas").transform;
		GameObject player = new GameObject("Player") { tag = "Player" };
		player.AddComponent<CapsuleCollider>().height = 2;
		player.AddComponent<PlayerDetails>();
		// The enemy bar starts active under the canvas; SliderEnabler turns it off when its enemy,
		// set to Wolf below, dies.
		SliderEnabler enabler = Add<SliderEnabler>("Target", player.transform);
		enabler.slider = Picture("Enemy Bar", canvas, true).gameObject;

		Creature comp1 = Companion(1), comp2 = Companion(2);
		// Prefabs are built inactive, so Engine never awakens them and their clones start inactive
		// until the caller activates them.
		GameObject icon = Picture("Minimap Icon", null, false).gameObject;
		// Enemies stand on the z axis at 20, 400 and 30; after the first frame the range test
		// expects the far Bear and the dead Boar off and Wolf on.
		Creature wolf = Enemy("Wolf", 20, icon), bear = Enemy("Bear", 400, icon), boar = Enemy("Boar", 30, icon);
		boar.alive = false;
		// A chained assignment: the SliderEnabler and both companions all point at Wolf's
		// transform.
		enabler.enemy = comp1.target = comp2.target = wolf.transform;

		GameObject manager = new GameObject("Manager");
		manager.AddComponent<AudioSource>();
		DeathManager death = manager.AddComponent<DeathManager>();
		death.creatures = new[] { wolf, bear, boar };
		death.pooledSlider = Picture("Health Bar", null, false).gameObject;
		death.pooledSlider.AddComponent<EnergyBarFollowObject>();
		death.splatPrefab = Picture("Blood Splat", null, false).gameObject;
		QuestManager quest = manager.AddComponent<QuestManager>();
		quest.questEnemy = "Wolf";
		quest.questKills = 3;
		// The label starts at "0/3", the same kills/questKills form that KilledEnemy writes.
		quest.questText = Label("Quest", "0/3");
		DamageManager damager = manager.AddComponent<DamageManager>();
		// Two separate prefabs, so player messages and damage numbers come from separate pools of
		// clones.
		damager.numberPrefab = Floating("Number");
		damager.damagePrefab = Floating("Damage");
		PanelManager panel = manager.AddComponent<PanelManager>();
		panel.click = new AudioClip { name = "click" };
		panel.equipSound = new AudioClip { name = "equip" };
		panel.extraDamage = 1;
		panel.extraHealth = 10;
		panel.goldText = Label("Gold", "");
		PackManager pack = manager.AddComponent<PackManager>();
		References references = manager.AddComponent<References>();
		pack.randomNames = manager.AddComponent<RandomNames>();

		// Materials go by skin index: the tests show skin 1 as Brown and skin 2 as Black.
		references.comp1Renders = new[] { comp1.GetComponent<Renderer>() };
		references.comp2Renders = new[] { comp2.GetComponent<Renderer>() };
		references.mats = new[] { "Grey", "Brown", "Black" }.Select(n => new Material { name = n }).ToArray();
		pack.comp1 = comp1;
		pack.comp2 = comp2;
		// Prices go by item index. The tests treat items 0 to 2 as coats that can be equipped and
		// items 3 to 5 as upgrades.
		pack.itemPrices = new[] { 0, 50, 100, 40, 60, 80 };
		pack.itemIcons = Enumerable.Range(0, 6).Select(i => new Sprite { name = "icon " + i }).ToArray();
		pack.itemDescriptions = new[] { "Grey coat: +1 damage", "Brown coat: +20 health", "Black coat: +3 damage", "Thick hide: +10 health", "Sharp fangs: +3 damage", "Old blood: +25 health" };
		// The two shop panels: the same widgets, in the fields ending in 1 and in 2.
		for (int k = 1; k <= 2; k++)
		{
			// ToArray runs the Select at once, while k still holds this panel's number.
			Set(pack, "itemLocks" + k, Enumerable.Range(0, 6).Select(i => Label("Price " + k + "." + i, "")).ToArray());
			foreach (string button in new[] { "upgrade", "upgraded", "unlock", "equip", "equipped" })
			{
				Set(pack, button + "Button" + k, Label(button + " " + k, button.ToUpper()).gameObject);
			}
			Set(pack, "selectedImage" + k, Picture("Selected " + k, null, true));
			Set(pack, "selectedText" + k, Label("Description " + k, ""));
			Set(pack, "compNameField" + k, Add<InputField>("Name Field " + k));
		}
	}

	static Creature Companion(int k)
	{
		// Each companion sits at x = k. Its CreatureDamager is on the Jaws child, so
		// GetComponentInChildren reaches the damage through that child.
		Creature c = Add<Creature>("Companion " + k);
		c.gameObject.tag = "Companion";
		c.transform.position = new Vector3(k, 0, 0);
		c.gameObject.AddComponent<CreatureHealther>().nameText = Label("Name " + k, "", c.transform);
		Add<CreatureDamager>("Jaws " + k, c.transform);
		c.gameObject.AddComponent<Renderer>();
		return c;
	}

	static Creature Enemy(string name, float distance, GameObject icon)
	{
		Creature c = Add<Creature>(name);
		c.transform.position = new Vector3(0, 0, distance);
		c.minimapIcon = icon;
		return c;
	}

	/// <summary>A floating text prefab: a Text and a DamageFollow, inactive.</summary>
	static GameObject Floating(string name)
	{
		GameObject go = Add<Text>(name, null, false).gameObject;
		go.AddComponent<DamageFollow>();
		return go;
	}

	static Image Picture(string name, Transform parent, bool active)
	{
		Image image = Add<Image>(name, parent, active);
		image.sprite = new Sprite { name = "blank" };
		return image;
	}

	static Text Label(string name, string text, Transform parent = null)
	{
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	/// <summary>A new object holding one component; a prefab is made inactive.</summary>
	static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new()
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go.AddComponent<T>();
	}

	static void Set(PackManager pack, string field, object value)
	{
		// Each field name built above must match a public PackManager field; GetField returns null
		// for any other name, and SetValue then throws.
		typeof(PackManager).GetField(field).SetValue(pack, value);
	}
}
