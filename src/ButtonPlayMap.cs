/*
 * A map-selection button. setupButton stores the map number, fills the label texts and sets
 * whether the button is clickable; onClick hands that number to the game scene through SceneParams
 * and then loads that scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class ButtonPlayMap : MonoBehaviour
{
    public Text textProgress;
    public Text textButtonNumber;

    public Button buttonPlay;

    int mapId;

    public void onClick() {
        // load 
        SceneParams.playMapId = mapId;
        SceneManager.LoadScene(Constants.GameSceneName);
    }

    public void setupButton(int mapNumber, int collecableDone, int collectableAll, bool unlocked) {
        mapId = mapNumber;
        textButtonNumber.text = string.Empty + mapNumber;
        textProgress.text = collecableDone + "/" + collectableAll;
        // A locked map still shows its number and progress, but its button is not interactable.
        if (unlocked) {
            buttonPlay.interactable = true;
        } else {
            buttonPlay.interactable = false;
        }
    }
}
