/// <summary>
/// Sort fields of the creature list, in the dropdown's order.
/// </summary>
public enum SortType
{
	NONE = 0,
	LEVEL,
	ATTACK,
	DEFENSE,
	HP,
	RARITY,
	PART = 6
}
