/*
 * Holds the sound manager and player, and hands out the most recently awakened instance.
 */
using UnityEngine;

public class GameController : MonoBehaviour {

	public SoundManager soundManager;
	public Player player;

	static GameController sharedController;

	void Awake () {
		sharedController = this;
	}

	public static GameController SharedController()
	{
		return sharedController;
	}
}
