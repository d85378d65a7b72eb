using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the saved gold and shows it, and holds the shop's sounds and the companions' bonus stats.
/// </summary>
public class PanelManager : MonoBehaviour
{
	public AudioClip click;
	public AudioClip equipSound;
	public int extraDamage;
	public int extraHealth;
	public Text goldText;

	public void SetHomeDetails()
	{
		goldText.text = PlayerPrefs.GetInt("Gold").ToString();
	}

	public void AddGold(int amount)
	{
		PlayerPrefs.SetInt("Gold", PlayerPrefs.GetInt("Gold") + amount);
		SetHomeDetails();
	}

	/// <summary>
	/// Takes the amount only when the saved gold covers it, and tells whether it did.
	/// </summary>
	public bool RemoveGold(int amount)
	{
		int gold = PlayerPrefs.GetInt("Gold");
		if (gold < amount)
		{
			return false;
		}
		PlayerPrefs.SetInt("Gold", gold - amount);
		PlayerPrefs.Save();
		SetHomeDetails();
		return true;
	}
}
