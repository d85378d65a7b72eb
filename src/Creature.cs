/*
 * Marks a creature alive or dead and holds its target, dropping the target once that transform
 * dies; it can also give itself a minimap icon.
 */
using UnityEngine;

public class Creature : MonoBehaviour
{
	public bool alive = true;
	public bool sinkingEnabled;
	public Transform target;
	public GameObject minimapIcon;

	public void TargetDead(Transform t)
	{
		if (target == t)
		{
			target = null;
		}
	}

	public void CreateMinimap()
	{
		// The prefab is built inactive and Instantiate copies that state, so the clone stays
		// hidden until SetActive(true) below.
		GameObject icon = Instantiate(minimapIcon) as GameObject;
		icon.transform.SetParent(transform, false);
		icon.SetActive(true);
	}
}
