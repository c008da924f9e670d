/// <summary>
/// Static values shared by the scripts, the host and the tests; they outlive each Scene unless
/// something resets them.
/// </summary>
public static class GlobalGameHandler
{
	public enum GameState
	{
		GameStart
	}

	public static GameState gameState;
	public static bool LevelPauseFlag;
	public static bool LevelOverFlag;
	public static int HulkStatus;
	public static float damage_player = 100f;
}
