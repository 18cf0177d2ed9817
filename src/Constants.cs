/// <summary>
/// Lists the boss types; their names form the saved kill-state keys.
/// </summary>
public class Constants {

	public enum EnemyBossType
	{
		Giant,
		Witch,
		Dragon
	}
}
