/*
 * Shared base for dialogs. It closes the top dialog through DialogManager, ignores requests made
 * within 0.2 s of a dialog opening or while an ad is showing, and plays a click sound when a sound
 * system exists.
 */
using UnityEngine;

public class DialogExitImplementation : MonoBehaviour {

	public void ExitDialog()
    {
        // Uses unscaled time because open dialogs set Time.timeScale to 0; for example, a dialog
        // opened at 10.0 ignores a close at 10.1.
        if (DialogManager.dialogTime + 0.2f > Time.unscaledTime)
        {
            Debug.Log((DialogManager.dialogTime + 0.2f) + " > " + Time.time);
            return;
        }
        if (DialogManager.inAdsMode) { return; }
        
        DialogManager.instance.closeDialogWithAction();
    }

    public void clickSound()
    {
        if (SoundSystem.instance != null)
        {
            SoundSystem.instance.playSound(SoundEffectName.BUTTON);
        }
    }
}
