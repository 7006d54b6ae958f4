/*
 * Rate dialog that stops the rate prompt from showing again, opens the store page and closes.
 */
using UnityEngine;

public class DialogRate : DialogExitImplementation, MonoDialog
{

    public void doRate()
    {
        PrefsHelper.neverShowRate();
        Application.OpenURL("market://details?id=com.telvidex.turnright");
        ExitDialog();
    }

    void MonoDialog.cancelAction()
    {

    }
}
