using UnityEngine;

/// <summary>
/// Shows the health bar of the enemy that the player fights.
/// </summary>
public class SliderEnabler : MonoBehaviour
{
	public GameObject slider;
	public Transform enemy;

	public void EnemyDead(Transform t)
	{
		if (enemy == t)
		{
			slider.SetActive(false);
			enemy = null;
		}
	}
}
