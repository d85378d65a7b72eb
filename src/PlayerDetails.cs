/*
 * Reads experience, health and food from PlayerPrefs on Awake. Experience and food are written
 * back on every change. Health changes stay in memory, clamped between 0 and the saved maximum.
 */
using UnityEngine;

/// <summary>
/// The player's saved experience, health and food. Health starts full.
/// </summary>
public class PlayerDetails : MonoBehaviour
{
	public float experience;
	public int health;
	public int currentHealth;
	public int food;

	void Awake()
	{
		experience = PlayerPrefs.GetFloat("Experience");
		health = PlayerPrefs.GetInt("Health");
		currentHealth = health;
		food = PlayerPrefs.GetInt("Food");
	}

	public void GetExperience(int amount)
	{
		experience += amount;
		PlayerPrefs.SetFloat("Experience", experience);
	}

	public void AddRemoveHealth(int amount)
	{
		currentHealth = Mathf.Clamp(currentHealth + amount, 0, health);
	}

	public void AddHunger(int amount)
	{
		food = Mathf.Clamp(food + amount, 0, 100);
		PlayerPrefs.SetInt("Food", food);
	}
}
