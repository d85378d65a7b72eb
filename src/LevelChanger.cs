/*
 * Loads the scene at a build index: 0 is the menu and 1 the game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelChanger : MonoBehaviour
{
	public void LoadLevel(int level)
	{
		SceneManager.LoadScene(level);
	}
}
