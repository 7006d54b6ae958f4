/*
 * Pause dialog that either loads the map-select scene or restarts the game and closes; Escape
 * closes it with no extra action.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DialogPause : DialogExitImplementation, MonoDialog
{
    public void goToMenu()
    {
        SceneManager.LoadScene(Constants.MapSelectName);
    }

    void MonoDialog.cancelAction()
    {
        
    }

    public void doRestartGame()
    {
        GameSystem.instance.RestartGame();
        ExitDialog();
    }
}
