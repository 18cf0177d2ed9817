/*
 * Reads and writes the saved game state through PlayerPrefs. Kill flags for clans, bosses and
 * super bosses use a prefix joined to the clan number or boss name, such as EnemyClanKilled2 or
 * BossKilledGiant. A flag counts as set only when it is stored as 1, so a missing key reads as not
 * killed.
 */
using UnityEngine;

/// <summary>
/// The saved game state, kept in PlayerPrefs.
/// </summary>
public static class Controller {

	public static bool IsEnemyClanKilled(int clanNumber)
	{
		return PlayerPrefs.GetInt ("EnemyClanKilled" + clanNumber) == 1;
	}

	public static void SetEnemyClanKilled(int clanNumber)
	{
		PlayerPrefs.SetInt ("EnemyClanKilled" + clanNumber, 1);
	}

	public static bool IsBossKilled(Constants.EnemyBossType bossType)
	{
		return PlayerPrefs.GetInt ("BossKilled" + bossType) == 1;
	}

	public static void SetBossKilled(Constants.EnemyBossType bossType)
	{
		PlayerPrefs.SetInt ("BossKilled" + bossType, 1);
	}

	public static bool IsSuperBossKilled(Constants.EnemyBossType bossType)
	{
		return PlayerPrefs.GetInt ("SuperBossKilled" + bossType) == 1;
	}

	public static void SetSuperBossKilled(Constants.EnemyBossType bossType)
	{
		PlayerPrefs.SetInt ("SuperBossKilled" + bossType, 1);
	}

	public static int GetAvatarMatIndex()
	{
		// An index that was never saved gives set 0.
		return PlayerPrefs.GetInt ("AvatarMatIndex", 0);
	}

	public static void SetAvatarMatIndex(int index)
	{
		PlayerPrefs.SetInt ("AvatarMatIndex", index);
	}

	public static float GetSFXValue()
	{
		// A volume that was never saved gives full volume, 1.
		return PlayerPrefs.GetFloat ("SFXValue", 1f);
	}

	public static void SetSFXValue(float volume)
	{
		PlayerPrefs.SetFloat ("SFXValue", volume);
	}
}
