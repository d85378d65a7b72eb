/*
 * Holds each companion's renderers and the skin materials, set when the scene is built.
 */
using UnityEngine;

public class References : MonoBehaviour
{
	public Renderer[] comp1Renders;
	public Renderer[] comp2Renders;
	public Material[] mats;
}
