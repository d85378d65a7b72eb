using UnityEngine;

/// <summary>
/// The names that the player and the companions get at random.
/// </summary>
public class RandomNames : MonoBehaviour
{
	public string[] names = { "Ash", "Bramble", "Cinder", "Dusk", "Ember", "Fang", "Grim", "Hollow", "Ivy", "Jasper" };
}
