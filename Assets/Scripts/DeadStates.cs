/// <summary>
/// Who lies dead at the funeral; the game stores it as the int value "IsDead".
/// </summary>
public enum DeadStates
{
	NONE,
	SARAH,
	DANNY
}
