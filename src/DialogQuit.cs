/*
 * Quit dialog that exits the application; Escape closes it with no extra action.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DialogQuit : DialogExitImplementation, MonoDialog
{
    public void doQuitGame()
    {
        Application.Quit();
    }

    void MonoDialog.cancelAction()
    {
    }
}
