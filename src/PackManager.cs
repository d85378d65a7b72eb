/*
 * Runs the shop screen for two companions through paired fields and methods with suffixes 1 and 2.
 * Awake loads each companion's name, equipped skin and six owned-item flags from PlayerPrefs. It
 * shows prices on locked items, opens the detail panel on the equipped skin and computes stats.
 * Items 0–2 are skins to unlock and then equip, and items 3–5 are one-time upgrades. Purchases go
 * through PanelManager.RemoveGold. Each unlock or equip saves the matching PlayerPrefs key and
 * recomputes damage and health on the companion's CreatureDamager and CreatureHealther.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackManager : MonoBehaviour
{
	//scripts references
	private PanelManager paneler;
	private References references;
	public RandomNames randomNames;

	//COMP1
	[Header("COMPANION 1")]
	public Creature comp1;
	private CreatureDamager comp1Damager;
	private CreatureHealther comp1Healther;
	private int[] itemPrefs1 = new int[6];

	//menus
	public Text[] itemLocks1;
	public GameObject upgradeButton1;
	public GameObject upgradedButton1;
	public GameObject unlockButton1;
	public GameObject equipButton1;
	public GameObject equippedButton1;
	private string compName1;
	private int equippedSkinPref1;

	//details
	public Image selectedImage1;
	public Text selectedText1;
	public InputField compNameField1;
	private int selectedItem1;

	//COMP2
	[Header("COMPANION 2")]
	public Creature comp2;
	private CreatureDamager comp2Damager;
	private CreatureHealther comp2Healther;
	private int[] itemPrefs2 = new int[6];

	//menus
	public Text[] itemLocks2;
	public GameObject upgradeButton2;
	public GameObject upgradedButton2;
	public GameObject unlockButton2;
	public GameObject equipButton2;
	public GameObject equippedButton2;
	private string compName2;
	private int equippedSkinPref2;

	//details
	public Image selectedImage2;
	public Text selectedText2;
	public InputField compNameField2;
	private int selectedItem2;

	//upgrades
	public int[] itemPrices = new int[6];
	private AudioSource sounder;

	//SHARE
	[Header("SHARE")]
	public Sprite[] itemIcons;
	public string[] itemDescriptions;

	void Awake()
	{
		references = GetComponent<References>();
		sounder = GetComponent<AudioSource>();

		comp1Damager = comp1.GetComponentInChildren<CreatureDamager>();
		comp1Healther = comp1.GetComponent<CreatureHealther>();
		
		comp2Damager = comp2.GetComponentInChildren<CreatureDamager>();
		comp2Healther = comp2.GetComponent<CreatureHealther>();

		// paneler must be cached before SetComp1Details and SetComp2Details run, since they read
		// its extraDamage and extraHealth.
		paneler = GetComponent<PanelManager>();
		paneler.SetHomeDetails();

		GetPlayerPrefs();

		for (int i = 0; i < 6; i++)
		{
			// Index 0 gets no price label or lock toggle.
			if (i > 0)
			{
				itemLocks1[i].text = itemPrices[i].ToString();
				itemLocks2[i].text = itemPrices[i].ToString();

				itemLocks1[i].gameObject.SetActive(itemPrefs1[i] == 0);
				itemLocks2[i].gameObject.SetActive(itemPrefs2[i] == 0);
			}

		}

		// Selecting the equipped skin here sets selectedItem1 to it, so clicking that item first
		// does nothing.
		SelectItem1Details(equippedSkinPref1);//set equipped images
		SelectItem2Details(equippedSkinPref2);//set equipped images
		SetComp1Details();
		SetComp2Details();

	}

	void GetPlayerPrefs()
	{
		compName1 = PlayerPrefs.GetString("Comp1Name");
		compName2 = PlayerPrefs.GetString("Comp2Name");
		compNameField1.text = compName1;
		comp1.transform.name = compName1;
		compNameField2.text = compName2;
		comp2.transform.name = compName2;

		equippedSkinPref1 = PlayerPrefs.GetInt("Comp1EquipSkin");
		SetSkin1();
		equippedSkinPref2 = PlayerPrefs.GetInt("Comp2EquipSkin");
		SetSkin2();
		for (int i = 0; i < 6; i++)
		{
			itemPrefs1[i] = PlayerPrefs.GetInt("Comp1Item" + i);
			itemPrefs2[i] = PlayerPrefs.GetInt("Comp2Item" + i);
		}
	}

	public void SelectItem1(int i)
	{
		// Reselecting the current item returns early, with no click sound.
		if (selectedItem1 == i)
		{
			return;
		}
		sounder.PlayOneShot(paneler.click);
		SelectItem1Details(i);
		
	}

	/// <summary>
	/// For skins (index below 3), unlock shows when not owned, equip when owned but not equipped,
	/// and equipped when it is the equipped index. For upgrades (3–5), the upgrade or upgraded
	/// button follows ownership. For example, an owned item 4 shows only the upgraded button.
	/// </summary>
	void SelectItem1Details(int i)
	{
		selectedItem1 = i;
		selectedImage1.sprite = itemIcons[i];
		selectedText1.text = itemDescriptions[i];
		unlockButton1.SetActive(itemPrefs1[i] == 0 && i < 3);
		equipButton1.SetActive(itemPrefs1[i] != 0 && i < 3 && i != equippedSkinPref1);
		equippedButton1.SetActive(i == equippedSkinPref1 && i < 3);
		upgradeButton1.SetActive(i > 2 && itemPrefs1[i] == 0);
		upgradedButton1.SetActive(i > 2 && itemPrefs1[i] != 0);
	}

	public void SelectItem2(int i)
	{
		if (selectedItem2 == i)
		{
			return;
		}
		sounder.PlayOneShot(paneler.click);
		SelectItem2Details(i);
		
	}

	void SelectItem2Details(int i)
	{
		selectedItem2 = i;
		selectedImage2.sprite = itemIcons[i];
		selectedText2.text = itemDescriptions[i];
		unlockButton2.SetActive(itemPrefs2[i] == 0 && i < 3);
		equipButton2.SetActive(itemPrefs2[i] != 0 && i < 3 && i != equippedSkinPref2);
		equippedButton2.SetActive(i == equippedSkinPref2 && i < 3);
		upgradeButton2.SetActive(i > 2 && itemPrefs2[i] == 0);
		upgradedButton2.SetActive(i > 2 && itemPrefs2[i] != 0);
	}

	public void UnlockItem1()
	{
		// When RemoveGold returns false, nothing changes and nothing is saved.
		bool unlocked = paneler.RemoveGold(itemPrices[selectedItem1]);
		if (unlocked)
		{
			itemPrefs1[selectedItem1] = 1;
			PlayerPrefs.SetInt("Comp1Item" + selectedItem1, 1);
			unlockButton1.SetActive(false);
			upgradeButton1.SetActive(false);
			// A bought skin offers equip, and a bought upgrade shows as upgraded. SetComp1Details
			// applies an upgrade's bonus at once.
			equipButton1.SetActive(selectedItem1 < 3);
			upgradedButton1.SetActive(selectedItem1 > 2);
		
			itemLocks1[selectedItem1].gameObject.SetActive(false);
			SetComp1Details();
		}
		
	}

	public void UnlockItem2()
	{
		bool unlocked = paneler.RemoveGold(itemPrices[selectedItem2]);
		if (unlocked)
		{
			itemPrefs2[selectedItem2] = 1;
			PlayerPrefs.SetInt("Comp2Item" + selectedItem2, 1);
			unlockButton2.SetActive(false);
			upgradeButton2.SetActive(false);
			equipButton2.SetActive(selectedItem2 < 3);
			upgradedButton2.SetActive(selectedItem2 > 2);

			itemLocks2[selectedItem2].gameObject.SetActive(false);
			SetComp2Details();
		}
	}

	public void EquipItem1()
	{
		// Only skins can be equipped. The choice is saved, the stats are recomputed, and the
		// renderers are repainted.
		if (selectedItem1 < 3)
		{
			sounder.PlayOneShot(paneler.equipSound);
			equippedSkinPref1 = selectedItem1;
			PlayerPrefs.SetInt("Comp1EquipSkin", equippedSkinPref1);
			equipButton1.SetActive(false);
			equippedButton1.SetActive(true);
			SetComp1Details();
			SetSkin1();
		}
	}

	public void EquipItem2()
	{
		if (selectedItem2 < 3)
		{
			sounder.PlayOneShot(paneler.equipSound);
			equippedSkinPref2 = selectedItem2;
			PlayerPrefs.SetInt("Comp2EquipSkin", equippedSkinPref2);
			equipButton2.SetActive(false);
			equippedButton2.SetActive(true);
			SetComp2Details();
			SetSkin2();
		}
	}

	public void RandomName1()
	{
		// Updates the input field after ChangeName1 so the shown text matches the saved name.
		string s = randomNames.names[Random.Range(0, randomNames.names.Length)];
		ChangeName1(s);
		compNameField1.text = s;
		sounder.PlayOneShot(paneler.click);
	}

	/// <summary>
	/// Saves immediately and renames through CreatureHealther.
	/// </summary>
	public void ChangeName1(string s)
	{
		compName1 = s;
		comp1Healther.ChangeName(s);
		PlayerPrefs.SetString("Comp1Name", compName1);
	}

	public void RandomName2()
	{
		string s = randomNames.names[Random.Range(0, randomNames.names.Length)];
		ChangeName2(s);
		compNameField2.text = s;
		sounder.PlayOneShot(paneler.click);
	}

	public void ChangeName2(string s)
	{
		compName2 = s;
		comp2Healther.ChangeName(s);
		PlayerPrefs.SetString("Comp2Name", compName2);
	}

	/// <summary>
	/// Damage is 3 + extraDamage, +1 with skin 0, +3 with skin 2 and +3 if item 4 is owned. Health
	/// is 100 + extraHealth, +20 with skin 1, +10 for item 3 and +25 for item 5. With zero extras,
	/// skin 2 and item 4 give 9 damage, and skin 1 with items 3 and 5 gives 155 health.
	/// </summary>
	void SetComp1Details()
	{
		int damage = 3 + paneler.extraDamage;
		if (equippedSkinPref1 == 0)
		{
			damage ++;
		}
		else if (equippedSkinPref1 == 2)
		{
			damage += 3;
		}
		
		if (itemPrefs1[4] == 1)
		{
			damage += 3;
		}
		comp1Damager.damage = damage;

		int health = 100 + paneler.extraHealth;
		if (equippedSkinPref1 == 1)
		{
			health += 20;
		}
		if (itemPrefs1[3] == 1)
		{
			health += 10;
		}
		if (itemPrefs1[5] == 1)
		{
			health += 25;
		}
		comp1Healther.health = health;
		// Runs after health is assigned, so it sees the new value.
		comp1Healther.UpgradeCompanion();
	}

	/// <summary>
	/// Same formula as SetComp1Details, applied to the second companion.
	/// </summary>
	void SetComp2Details()
	{
		int damage = 3 + paneler.extraDamage;
		if (equippedSkinPref2 == 0)
		{
			damage ++;
		}
		else if (equippedSkinPref2 == 2)
		{
			damage += 3;
		}
		
		if (itemPrefs2[4] == 1)
		{
			damage += 3;
		}
		comp2Damager.damage = damage;

		int health = 100 + paneler.extraHealth;
		if (equippedSkinPref2 == 1)
		{
			health += 20;
		}
		if (itemPrefs2[3] == 1)
		{
			health += 10;
		}
		if (itemPrefs2[5] == 1)
		{
			health += 25;
		}
		comp2Healther.health = health;
		comp2Healther.UpgradeCompanion();
	}

	/// <summary>
	/// The equipped skin index also indexes references.mats, so mats needs an entry for every
	/// stored skin index.
	/// </summary>
	void SetSkin1()
	{
		for(int i = 0; i < references.comp1Renders.Length; i++)
		{
			references.comp1Renders[i].material = references.mats[equippedSkinPref1];
		}
	
	}
	void SetSkin2()
	{
		for(int i = 0; i < references.comp2Renders.Length; i++)
		{
			references.comp2Renders[i].material = references.mats[equippedSkinPref2];
		}
	
	}
}
