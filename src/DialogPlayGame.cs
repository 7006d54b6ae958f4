/*
 * Level-start dialog. It shows the level number and up to three stars, then stores the chosen map
 * in SceneParams before loading the game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DialogPlayGame : DialogExitImplementation, MonoDialog
{
    NewMapData mapData;
    public Text textLabel;
    public GameObject[] stars;

    public void setupDialog(NewMapData newMapData, int coinsCollected, int mapID)
    {
        mapData = newMapData;
        textLabel.text = "Level " + mapID;

        // Star i shows only if the map has more than i coins and more than i were collected. For a
        // map with 2 coins and 1 collected, star 0 is on and stars 1 and 2 are off. stars needs at
        // least three entries.
        for (int i = 0; i < 3; i++)
        {
            if (i >= mapData.coins)
            {
                stars[i].SetActive(false);
            }
            else
            {
                stars[i].SetActive(coinsCollected > i);
            }
        }
    }

    public void play_onClick()
    {
        SceneParams.currentMap = mapData;
        SceneManager.LoadScene(Constants.GameSceneName);
    }

    void MonoDialog.cancelAction()
    {
        
    }
}
