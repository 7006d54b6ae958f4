/*
 * Shows one level button whose colour, lights and number reflect its state. setupButton stores the
 * level data and calls setEnable with force, which skips the power-up checks. Later calls without
 * force, such as from a gate or setJustEnabled, keep three maps disabled until a given treasure is
 * opened. While one is held back, it listens for M_POWERUP to try again. A click on an enabled
 * button sets the camera position and opens the play dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Logic for standard map buttons. (Not nessesary to be open)
/// Shows stars for collected coins, shows current and last played level by diffrent colors.
/// </summary>
public class MapButtonItem : MonoBehaviour, ClickableObject
{
    public Material materiaEnabled;
    public Material materiaDisabled;
    public Material materiaGreen;
    public Material materiaOrange;
    public Material materiaStarEnabled;
    public Material materiaStarDisabled;

    public TextMesh textNumner;
    public MeshRenderer[] stars;
    public GameObject[] lights;
    public MeshRenderer buttonMeshRendered;

    int level;
    NewMapData map;
    bool isEnabled, isLastPlayed;
    int coins;
    bool neverPlayed;

    void setEnabledTrue()
    {
        setEnable(true);
    }

    /// <summary>
    /// neverPlayed is recomputed only when the button is enabled with zero coins; otherwise it
    /// keeps its previous value.
    /// </summary>
    public void setEnable(bool e, bool force = false)
    {
        isEnabled = e;
        if (isEnabled && coins == 0)
            neverPlayed = !PrefsHelper.wasPlayed(map.mapID);
        // The map must be set before this runs, because map.mapID is read here and above.
        if (!force)
        {
            if (map.mapID.Equals(Constants.MAP_WITH_SLOWMO))
            {
                if (!PrefsHelper.wasTreasureOpened(Constants.MAP_3))
                {
                    isEnabled = false;
                    Messenger.AddListener(Constants.M_POWERUP, setEnabledTrue);
                }
            }
            else if (map.mapID.Equals(Constants.MAP_WITH_SHIELD))
            {
                if (!PrefsHelper.wasTreasureOpened(Constants.MAP_BEFORE_SHIELD))
                {
                    isEnabled = false;
                    Messenger.AddListener(Constants.M_POWERUP, setEnabledTrue);
                }
            }
            else if (map.mapID.Equals(Constants.MAP_WITH_MAGNET))
            {
                if (!PrefsHelper.wasTreasureOpened(Constants.MAP_BEFORE_MAGNET))
                {
                    isEnabled = false;
                    Messenger.AddListener(Constants.M_POWERUP, setEnabledTrue);
                }
            }
        }
        // Priority: disabled, then never played (green), then last played (orange), then plain
        // enabled.
        buttonMeshRendered.material = isEnabled ? (neverPlayed ? materiaGreen : (isLastPlayed ? materiaOrange : materiaEnabled)) : materiaDisabled;

        //Turn on lights abuve buttons
        for (int i = 0; i < lights.Length; i++)
        {
            lights[i].SetActive(isEnabled);
        }

        //Showing text
        textNumner.gameObject.SetActive(isEnabled);
    }

    /// <summary>
    /// Waits 0.25 s of scaled game time before enabling, so the wait stretches or stops with
    /// Time.timeScale.
    /// </summary>
    public void setJustEnabled()
    {
        StartCoroutine(corutineJustEnabled());
    }

    IEnumerator corutineJustEnabled()
    {
        yield return new WaitForSeconds(0.25f);
        setEnable(true);
    }


    public void setupButton(int l, NewMapData mapData, bool e, int coinsCollected, bool lastPlayed = false)
    {
        level = l;
        map = mapData;
        coins = coinsCollected;
        isLastPlayed = lastPlayed;
        setEnable(e, true);
        textNumner.text = string.Empty + level;
        //Show stars
        for (int i = 0; i < 3; i++)
        {
            // Stars beyond the map's coin count are hidden, and the rest are lit per collected
            // coin. Example: map coins 2 with 1 collected gives lit, unlit, hidden.
            if (i >= mapData.coins)
            {
                stars[i].gameObject.SetActive(false);
            }
            else
            {
                stars[i].material = (coinsCollected > i) ? materiaStarEnabled : materiaStarDisabled;
            }
        }
    }

    #region ClickableObject implementation

    public void doClick()
    {
        if (!isEnabled)
            return;
		SoundSystem.instance.playSound(SoundEffectName.BUTTON);

        // The camera offset depends on the z band: below -5 it is -4, from -5 up to 0 it is -6,
        // otherwise -7. Example: x 20, z -2 gives 14.
        float fixedPos = transform.position.x;
        if (transform.position.z < -5)
            fixedPos -= 4;
        else if (transform.position.z < 0)
            fixedPos -= 6;
        else fixedPos -= 7;
        PrefsHelper.setCameraX(fixedPos);

        DialogManager.instance.showPlayGame(map,coins,level);
    }

    #endregion ClickableObject implementation
}
