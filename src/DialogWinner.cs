/*
 * Win dialog that shows the earned stars and enables its sound object when sound is on. Resume
 * restarts the game and dismisses without cancelAction, while closing through Escape or ExitDialog
 * runs cancelAction and goes to the menu.
 */
using UnityEngine;

public class DialogWinner : DialogExitImplementation, MonoDialog {

    public StarsUI starsUI;
    public GameObject soundObject;

    public void setupDialog(int stars)
    {
        starsUI.setupStars(stars);
    }

    private void Start()
    {
        if(PrefsHelper.isSound())
        {
            soundObject.SetActive(true);
        }
    }

    public void resumeGame()
    {
        GameSystem.instance.RestartGame();
        DialogManager.instance.dissmisDialog();
    }

    void MonoDialog.cancelAction()
    {
        ButtonGoToMenu.goToMenu();
    }
}
