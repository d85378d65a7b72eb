/*
 * Tracks a creature's health against its maximum: Awake starts it full, AddHealth adds and caps,
 * UpgradeCompanion refills, and ChangeName sets a text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreatureHealther : MonoBehaviour
{
	/// <summary>
	/// The maximum health. currentHealth never goes above it.
	/// </summary>
	public int health = 100;
	public int currentHealth;
	public Text nameText;

	void Awake()
	{
		currentHealth = health;
	}

	public void AddHealth(int amount)
	{
		currentHealth += amount;
		// With health 100, a currentHealth of 90 plus 30 gives 120, which is capped back to 100.
		if (currentHealth > health)
		{
			currentHealth = health;
		}
	}

	public void UpgradeCompanion()
	{
		currentHealth = health;
	}

	public void ChangeName(string s)
	{
		nameText.text = s;
	}
}
