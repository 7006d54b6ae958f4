/// <summary>
/// Power-up kinds, in the same order as the POWERUP ids 0 to 3.
/// </summary>
[UnityEngine.SerializeField]
public enum POWERUP_TYPE
{
	MAGNET,
	SHIELD,
	SLOWMOTION,
    KEY
}
