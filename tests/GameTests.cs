/*
 * Drives the example scenes with xUnit, calling the game's public methods directly and checking
 * the save, the objects shown and the console log. Each test starts with Open: it sends console
 * output to its own writer, clears the saved values and loads the menu. If asked, it then loads
 * the game scene, after an optional hook that seeds saved values. Time passes only through Play,
 * in 0.1 s frames. Tests run one at a time because they share the static Engine lists,
 * PlayerPrefs, Console and AudioListener.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the jobs through the example's scenes, as the start does.</summary>
public class GameTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so each log holds only that test's output.
	/// </summary>
	StringWriter log = new StringWriter();

	/// <summary>A clean save, the menu scene (which makes the first save), then the game scene when asked.</summary>
	void Open(bool game, Action beforeGame = null)
	{
		// Output is redirected before the menu loads, so the menu's first-launch lines are caught.
		Console.SetOut(log);
		// The first call reads any old playerprefs.txt before clearing; later calls clear memory
		// only, and the file is not read again in the run.
		PlayerPrefs.DeleteAll();
		Scenes.Register();
		SceneManager.LoadScene(0);
		// The hook runs after the menu's first save and before the game scene loads. Values seeded
		// here are in place when the game's Awake calls read them during StartGame.
		beforeGame?.Invoke();
		if (game)
		{
			Get<MainMenu>().StartGame();
		}
	}

	static T Get<T>() => Engine.components.OfType<T>().First();

	static GameObject Named(string name) => Engine.objects.First(o => o.name == name);

	/// <summary>
	/// Only active clones count, in the order they were made.
	/// </summary>
	static string[] Shown(string prefab) => Engine.objects.Where(o => o.name == prefab + "(Clone)" && o.activeSelf).Select(o => o.GetComponent<Text>().text).ToArray();

	static void Play(double seconds)
	{
		// Rounding makes 0.8 s give 8 frames in spite of floating-point error.
		for (int i = 0; i < Math.Round(seconds * 10); i++)
		{
			Engine.Frame(0.1f);
		}
	}

	/// <summary>
	/// Splitting on the text gives one more part than it has matches: two matches make three parts.
	/// </summary>
	int Count(string text) => log.ToString().Split(text).Length - 1;

	// Main menu

	[Fact]
	public void FirstLaunchMakesTheSaveAndSchedulesTheNotification()
	{
		Open(false);
		Assert.Contains(PlayerPrefs.GetString("Comp2Name"), Get<RandomNames>().names);
		Assert.Equal(new[] { 1, 1, 0, 0, 0, 0, 1, 0, 0 }, Enumerable.Range(0, 9).Select(i => PlayerPrefs.GetInt("Item" + i)));
		Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 1, 0 }, new[] { "Comp1Item0", "Comp1Item5", "Comp2Item1", "Gold", "Build19", "Comp2EquipSkin", "Quality", "QuestActive" }.Select(PlayerPrefs.GetInt));
		// Build19 holds 0, which GetInt also gives for a missing key, so HasKey shows it was
		// written.
		Assert.True(PlayerPrefs.HasKey("Build19"));
		Assert.Equal(100, PlayerPrefs.GetInt("Health"));
		Assert.Equal(1, Count("schedules \"Get Free 50 Gold\" in 12:00:00, every 12:00:00"));
	}

	[Fact]
	public void LaterLaunchKeepsTheSaveAndSchedulesNothing()
	{
		Open(false);
		string name = PlayerPrefs.GetString("PlayerName");
		PlayerPrefs.SetInt("Gold", 70);
		// Reloads the menu without DeleteAll, like a second launch. The count still being one
		// shows that nothing new was scheduled.
		SceneManager.LoadScene(0);
		Assert.Equal((name, 70), (PlayerPrefs.GetString("PlayerName"), PlayerPrefs.GetInt("Gold")));
		Assert.Equal(1, Count("schedules"));
	}

	[Fact]
	public void StartGamePlaysTheSoundAndLoadsTheGameScene()
	{
		Open(true);
		Assert.Equal(1, Count("plays start"));
		Assert.Empty(Engine.components.OfType<MainMenu>());
		Assert.NotNull(Get<PackManager>());
	}

	[Fact]
	public void ExitSavesTheVolumeAndWritesTheSave()
	{
		Open(false);
		bool quit = false;
		Application.quitting += () => quit = true;
		// AudioListener.volume is static and shared by every test, so it is set back right after
		// Exit.
		AudioListener.volume = 0.25f;
		Get<MainMenu>().Exit();
		AudioListener.volume = 1;
		// Application.Quit here calls PlayerPrefs.Save, so the file holds what Exit saved, with
		// floats in invariant form such as 0.25.
		string[] saved = File.ReadAllLines("playerprefs.txt");
		Assert.True(quit);
		Assert.Contains("Sound=0.25", saved);
		Assert.Contains("PlayerName=" + PlayerPrefs.GetString("PlayerName"), saved);
	}

	[Fact]
	public void WelvavelOpensTheChannel()
	{
		Open(false);
		Get<MainMenu>().Welvavel();
		Assert.Equal(1, Count("opens https://videos.example/user/channel001"));
	}

	// The fight

	[Fact]
	public void RangeCheckTurnsOffFarAndDeadCreaturesButNotSinkingOnes()
	{
		Open(true);
		// After one 0.1 s frame, the Bear and the dead Boar are already off, and each creature
		// carries its own icon clone.
		Play(0.1);
		Creature wolf = Named("Wolf").GetComponent<Creature>();
		Assert.Equal(new[] { true, false, false }, new[] { "Wolf", "Bear", "Boar" }.Select(n => Named(n).activeSelf));
		Assert.Equal(new[] { "Wolf", "Bear", "Boar" }, Engine.objects.Where(o => o.name == "Minimap Icon(Clone)" && o.activeSelf).Select(o => o.transform.parent.name));
		// At 299 the Bear comes back on within a second, where at 400 it was off.
		Named("Bear").transform.position = new Vector3(0, 0, 299);
		wolf.alive = false;
		// A dead creature that is still sinking stays on; once sinking stops, the next checks turn
		// it off.
		wolf.sinkingEnabled = true;
		Play(1);
		Assert.True(Named("Bear").activeSelf && Named("Wolf").activeSelf);
		wolf.sinkingEnabled = false;
		Play(1);
		Assert.False(Named("Wolf").activeSelf);
	}

	[Fact]
	public void EnemyKilledByThePlayerIsToldAndRewarded()
	{
		Open(true);
		PlayerDetails player = Get<PlayerDetails>();
		CreatureHealther[] companions = Engine.components.OfType<CreatureHealther>().ToArray();
		// Healths start at 10, well below the maximum, so the healing is not clamped and can be
		// read as a difference. Food 50 does the same for hunger.
		player.currentHealth = companions[0].currentHealth = companions[1].currentHealth = 10;
		player.food = 50;
		Transform wolf = Named("Wolf").transform;
		Get<DeathManager>().CreatureDead(wolf, true, 100);
		int health = player.currentHealth - 10, gold = PlayerPrefs.GetInt("Gold");
		Assert.All(Engine.components.OfType<Creature>(), c => Assert.Null(c.target));
		Assert.False(Named("Enemy Bar").activeSelf);
		Assert.Equal("1/3", Named("Quest").GetComponent<Text>().text);
		Assert.InRange(PlayerPrefs.GetFloat("Experience"), 7, 12);
		Assert.InRange(health, 7, 12);
		Assert.Equal(new[] { 10 + health, 10 + health }, companions.Select(c => c.currentHealth));
		Assert.InRange(PlayerPrefs.GetInt("Food"), 64, 75);
		Assert.InRange(gold, 1, 2);
		Assert.Equal(gold.ToString(), Named("Gold").GetComponent<Text>().text);
		// Both messages show after 0.8 s: they come half a second apart, and the first, with a 1 s
		// life, has not yet turned off.
		Play(0.8);
		Assert.Equal(new[] { "+" + health + " HEALTH", "+" + gold + " GOLD" }, Shown("Number"));
	}

	[Fact]
	public void RewardRollsStayWithinThirtyPercentAndAtLeastOne()
	{
		Open(true);
		DeathManager death = Get<DeathManager>();
		for (int i = 0; i < 30; i++)
		{
			float experience = PlayerPrefs.GetFloat("Experience");
			int gold = PlayerPrefs.GetInt("Gold");
			death.CreatureDead(Named("Bear").transform, true, 100);
			Assert.InRange(PlayerPrefs.GetFloat("Experience") - experience, 7, 12);
			Assert.InRange(PlayerPrefs.GetInt("Gold") - gold, 1, 2);
		}
		Get<PlayerDetails>().food = 50;
		// A base of 1 still adds one food, from 50 to 51.
		death.CreatureDead(Named("Bear").transform, true, 1);
		Assert.Equal(51, PlayerPrefs.GetInt("Food"));
	}

	[Fact]
	public void EnemyNotKilledByThePlayerIsOnlyTold()
	{
		Open(true);
		// Passing false means the player did not make the kill, so targets and the bar clear but
		// quest, gold and experience stay as they were.
		Get<DeathManager>().CreatureDead(Named("Wolf").transform, false, 100);
		Play(1);
		Assert.Null(Get<Creature>().target);
		Assert.False(Named("Enemy Bar").activeSelf);
		Assert.Equal(("0/3", 0, 0f), (Named("Quest").GetComponent<Text>().text, PlayerPrefs.GetInt("Gold"), PlayerPrefs.GetFloat("Experience")));
		Assert.Empty(Shown("Number"));
	}

	[Fact]
	public void PlayerMessagesComeOneAtATimeHalfASecondApartFromAPool()
	{
		Open(true);
		DamageManager damager = Get<DamageManager>();
		damager.AddPlayerText("first", Color.green);
		damager.AddPlayerText("second", Color.yellow);
		// The first message shows on the first frame, 1.6 above the player at the origin. The
		// second waits half a second, so at 0.5 s only the first shows and by 0.7 s both do.
		Play(0.1);
		Assert.Equal(new[] { "first" }, Shown("Number"));
		Assert.Equal(new Vector3(0, 1.6f, 0), Named("Number(Clone)").transform.position);
		Play(0.4);
		Assert.Equal(new[] { "first" }, Shown("Number"));
		Play(0.2);
		Assert.Equal(new[] { "first", "second" }, Shown("Number"));
		// By 1.9 s both have outlived their 1 s life and turned off, so the third reuses one and
		// only two clones ever exist.
		Play(1.2);
		Assert.Empty(Shown("Number"));
		damager.AddPlayerText("third", Color.green);
		Play(0.1);
		Assert.Equal(new[] { "third" }, Shown("Number"));
		Assert.Equal(2, Engine.objects.Count(o => o.name == "Number(Clone)"));
	}

	[Fact]
	public void DamageNumbersShowAtOnceOverTheTargetFromTheirOwnPool()
	{
		Open(true);
		// The number shows on the call, without a frame: Wolf's (0, 0, 20) plus 1.5 up gives (0,
		// 1.5, 20).
		Get<DamageManager>().SendDamage(Named("Wolf").transform, "12", 1.5f, Color.yellow);
		Text number = Named("Damage(Clone)").GetComponent<Text>();
		Assert.Equal(("12", Color.yellow, new Vector3(0, 1.5f, 20)), (number.text, number.color, number.transform.position));
		Assert.True(number.gameObject.activeSelf);
		Assert.Empty(Shown("Number"));
	}

	[Fact]
	public void HealthBarsArePooledUnderTheCanvasExceptCompanionOnes()
	{
		Open(true);
		DeathManager death = Get<DeathManager>();
		// An inactive bar is handed out again, but once it is tagged Companion it is skipped and a
		// new one is made.
		GameObject bar = death.AddSlider().gameObject;
		Assert.True(bar.activeSelf);
		Assert.Equal("World Canvas", bar.transform.parent.name);
		bar.SetActive(false);
		Assert.Same(bar, death.AddSlider().gameObject);
		bar.tag = "Companion";
		bar.SetActive(false);
		Assert.NotSame(bar, death.AddSlider().gameObject);
	}

	[Fact]
	public void BloodSplatsLandWithinAUnitOfTheHit()
	{
		Open(true);
		Get<DeathManager>().SendBloodSplat(new Vector3(5, 5, 5));
		GameObject splat = Named("Blood Splat(Clone)");
		Vector3 p = splat.transform.position;
		Assert.True(splat.activeSelf);
		Assert.Null(splat.transform.parent);
		Assert.All(new[] { p.x, p.y, p.z }, v => Assert.InRange(v, 4, 6));
	}

	// The companion shop

	static string[] On(params string[] names) => names.Where(n => Named(n).activeSelf).ToArray();

	static (int, int, string) Stats(int k)
	{
		// Picks the k-th Companion-tagged object in creation order; CompareTag ignores active
		// state.
		GameObject companion = Engine.objects.Where(o => o.CompareTag("Companion")).ElementAt(k - 1);
		CreatureHealther h = companion.GetComponent<CreatureHealther>();
		return (companion.GetComponent<Creature>().GetComponentInChildren<CreatureDamager>().damage, h.currentHealth, companion.GetComponent<Renderer>().material.name);
	}

	[Fact]
	public void OpeningShowsTheSaveOnBothPanels()
	{
		// The first save already owns item 0 for companion 1. Seeding adds item 3 for companion 1,
		// and item 2 and skin 2 for companion 2.
		Open(true, () =>
		{
			PlayerPrefs.SetInt("Comp1Item3", 1);
			PlayerPrefs.SetInt("Comp2Item2", 1);
			PlayerPrefs.SetInt("Comp2EquipSkin", 2);
		});
		Assert.Equal(PlayerPrefs.GetString("Comp1Name"), Get<PackManager>().compNameField1.text);
		Assert.Equal("Companion", Named(PlayerPrefs.GetString("Comp2Name")).tag);
		// Price labels of owned items (1.3 and 2.2 here) are hidden, though a hidden label still
		// holds its price.
		Assert.Equal(new[] { "Price 1.1", "Price 1.2", "Price 1.4", "Price 1.5", "Price 2.1", "Price 2.3" }, On("Price 1.1", "Price 1.2", "Price 1.3", "Price 1.4", "Price 1.5", "Price 2.1", "Price 2.2", "Price 2.3"));
		Assert.Equal("100", Named("Price 2.2").GetComponent<Text>().text);
		Assert.Equal(new[] { "icon 0", "icon 2" }, new[] { "Selected 1", "Selected 2" }.Select(n => Named(n).GetComponent<Image>().sprite.name));
		Assert.Equal(new[] { "equipped 1", "equipped 2" }, On("unlock 1", "equip 1", "equipped 1", "unlock 2", "equip 2", "equipped 2"));
		Assert.Equal((5, 120, "Grey"), Stats(1));
		Assert.Equal((7, 110, "Black"), Stats(2));
	}

	[Theory]
	[InlineData(0, 4, 8, 110)]
	[InlineData(1, 3, 4, 140)]
	[InlineData(2, 5, 7, 135)]
	public void StatsFollowTheSkinAndTheUpgrades(int skin, int upgrade, int damage, int health)
	{
		Open(true, () =>
		{
			PlayerPrefs.SetInt("Comp1EquipSkin", skin);
			PlayerPrefs.SetInt("Comp1Item" + upgrade, 1);
		});
		Assert.Equal((damage, health), (Stats(1).Item1, Stats(1).Item2));
	}

	[Fact]
	public void SelectingShowsTheItemAndItsButtonsButNotTwice()
	{
		Open(true);
		PackManager pack = Get<PackManager>();
		// Selecting plays the click once; picking the item already selected plays nothing.
		pack.SelectItem2(1);
		Assert.Equal(("Brown coat: +20 health", 1), (Named("Description 2").GetComponent<Text>().text, Count("plays click")));
		Assert.Equal(new[] { "unlock 2" }, On("unlock 2", "equip 2", "equipped 2", "upgrade 2", "upgraded 2"));
		pack.SelectItem2(1);
		Assert.Equal(1, Count("plays click"));
		pack.SelectItem2(5);
		Assert.Equal(new[] { "upgrade 2" }, On("unlock 2", "equip 2", "equipped 2", "upgrade 2", "upgraded 2"));
	}

	[Fact]
	public void UnlockingTakesTheGoldOnlyWhenThereIsEnough()
	{
		Open(true);
		PackManager pack = Get<PackManager>();
		// Item 4 costs 60, so with 59 the unlock is refused and nothing changes. AddGold(1) makes
		// 60, and the second unlock spends all of it and updates the label.
		PlayerPrefs.SetInt("Gold", 59);
		pack.SelectItem1(4);
		pack.UnlockItem1();
		Assert.Equal((59, 0, true), (PlayerPrefs.GetInt("Gold"), PlayerPrefs.GetInt("Comp1Item4"), Named("Price 1.4").activeSelf));
		Get<PanelManager>().AddGold(1);
		pack.UnlockItem1();
		Assert.Equal((0, 1, false, "0"), (PlayerPrefs.GetInt("Gold"), PlayerPrefs.GetInt("Comp1Item4"), Named("Price 1.4").activeSelf, Named("Gold").GetComponent<Text>().text));
		Assert.Equal(new[] { "upgraded 1" }, On("unlock 1", "upgrade 1", "upgraded 1"));
		Assert.Equal(8, Stats(1).Item1);
	}

	[Fact]
	public void EquippingPutsAnOwnedSkinOnButNeverAnUpgrade()
	{
		Open(true, () =>
		{
			PlayerPrefs.SetInt("Comp2Item1", 1);
			PlayerPrefs.SetInt("Comp2Item3", 1);
		});
		PackManager pack = Get<PackManager>();
		pack.SelectItem2(1);
		// Equipping owned coat 1 sets the skin to Brown. Equipping owned upgrade 3 leaves the skin
		// as it is and plays no second equip sound.
		pack.EquipItem2();
		Assert.Equal((1, (4, 140, "Brown")), (PlayerPrefs.GetInt("Comp2EquipSkin"), Stats(2)));
		pack.SelectItem2(3);
		pack.EquipItem2();
		Assert.Equal((1, 1), (PlayerPrefs.GetInt("Comp2EquipSkin"), Count("plays equip")));
	}

	[Fact]
	public void RenamingSavesAndShowsTheName()
	{
		Open(true);
		PackManager pack = Get<PackManager>();
		// The name is random, so the test reads it back from the save.
		pack.RandomName1();
		pack.ChangeName2("Rex");
		string name = PlayerPrefs.GetString("Comp1Name");
		Assert.Equal((name, name), (pack.compNameField1.text, Named("Name 1").GetComponent<Text>().text));
		Assert.Equal(("Rex", "Rex"), (PlayerPrefs.GetString("Comp2Name"), Named("Name 2").GetComponent<Text>().text));
	}
}
