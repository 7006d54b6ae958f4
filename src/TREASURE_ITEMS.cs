/// <summary>
/// Treasure reward kinds; SLOW_MOTION and SHIELD are in the opposite order to POWERUP.
/// </summary>
public enum TREASURE_ITEMS
{
	MAGNET,
	SLOW_MOTION,
	SHIELD,
    KEY
}
