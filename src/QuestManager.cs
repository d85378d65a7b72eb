using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the kills of questEnemy until questKills is reached.
/// </summary>
public class QuestManager : MonoBehaviour
{
	public string questEnemy;
	public int questKills;
	public int kills;
	public Text questText;

	public void KilledEnemy(string enemy)
	{
		if (enemy == questEnemy && kills < questKills)
		{
			kills++;
			questText.text = kills + "/" + questKills;
		}
	}
}
