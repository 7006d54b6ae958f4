/// <summary>
/// Sound ids for SoundSystem.playSound.
/// </summary>
public static class SoundEffectName
{
	public const int BUTTON = SoundSystem.SOUND_CLICK;
}
