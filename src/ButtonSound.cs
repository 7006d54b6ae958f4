/*
 * Keeps the saved sound setting and this button's sprite in step. Awake makes the toggle the
 * button's click handler and caches the Image, and OnEnable shows the sprite for the current
 * setting. Each click flips the setting, swaps the sprite, refreshes the music and plays a click
 * sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSound : MonoBehaviour {

    private Image buttonImage;

    public Sprite soundOn;
    public Sprite soundOff;

    private void Awake()
    {
        Debug.Log("BUtton Awake()");
        Button thisButton = GetComponent<Button>();
        if(thisButton != null)
        {
            // Clearing existing listeners first means a click runs only toogleSound, even if other
            // handlers were assigned in the editor.
            thisButton.onClick.RemoveAllListeners();
            thisButton.onClick.AddListener(toogleSound);
        }

        buttonImage = GetComponent<Image>();
    }

    public void OnEnable()
    {
        refreshButtonImage();
    }

    public void toogleSound()
    {
        PrefsHelper.setSound(!PrefsHelper.isSound());
        refreshButtonImage();

        MusicPlayer.instance.musicRefresh();

        SoundSystem.instance.playSound(SoundEffectName.BUTTON);
    }

    private void refreshButtonImage()
    {
        Debug.Log("BUtton refreshButton()");
        if (PrefsHelper.isSound())
        {
            buttonImage.sprite = soundOn;
        }
        else
        {
            buttonImage.sprite = soundOff;
        }
    }
}
