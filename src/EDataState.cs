/// <summary>
/// Picks between loading data and saving it.
/// </summary>
public enum EDataState
{
	DS_Load,
	DS_Save,
}
