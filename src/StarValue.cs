/// <summary>
/// Star ratings, ordered so a lower value is a worse star. Stored as value + 1, so 0 means none and
/// gold is 3.
/// </summary>
public enum StarValue
{
	Unset = -1,
	Bronze,
	Silver,
	Gold
}
