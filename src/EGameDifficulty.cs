/// <summary>
/// The three difficulty levels a game can be set to.
/// </summary>
public enum EGameDifficulty
{
	GD_Easy,
	GD_Medium,
	GD_Classic,
}
