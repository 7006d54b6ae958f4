/*
 * Power-up ids 0 to 3 in POWERUP_TYPE's order, COUNT 4, and two global active flags.
 */
using UnityEngine;

public static class POWERUP
{
	public const int MAGNET = 0;
	public const int SHIELD = 1;
	public const int SLOWMOTION = 2;
	public const int KEY = 3;
	public const int COUNT = 4;

	public static bool magnetIsActive = false;
	
	public static bool shieldIsActive = false;
}
