/*
 * Holds the damage a creature deals, read through GetComponentInChildren.
 */
using UnityEngine;

public class CreatureDamager : MonoBehaviour
{
	public int damage;
}
