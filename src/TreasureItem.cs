/*
 * A map chest that can be opened once. setupTreasure colours it and makes it clickable only when
 * it is enabled and not yet opened. The first click marks it opened, adds one to a power-up count
 * chosen by how many chests were opened before, and logs an analytics event. A coroutine then
 * raises particles, shows the reward dialog and hides the lid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Analytics;

/// <summary>
/// On open treasure - show message about success open and give
/// one of item to user
/// </summary>
public class TreasureItem : MonoBehaviour, ClickableObject
{
    public MeshRenderer[] meshRenderes;
    public Material materialEnabled;
    public Material materialDisabled;
    public GameObject topPart;
    public GameObject particleObj;
    bool readyToClick;
    int triggerOpen = Animator.StringToHash("open");
    int booleanOpened = Animator.StringToHash("opened");
    string thisTreasureId = string.Empty;

    void Awake()
    {

    }

    /// <summary>
    /// A disabled chest never sets readyToClick. An opened one only hides its lid, so clicks are
    /// ignored either way.
    /// </summary>
    public void setupTreasure(string id, bool isEnabled)
    {
        thisTreasureId = id;
        for (int i = 0; i < meshRenderes.Length; i++)
        {
            meshRenderes[i].material = isEnabled ? materialEnabled : materialDisabled;
        }
        if (isEnabled)
        {
            bool isOpen = PrefsHelper.wasTreasureOpened(id);
            if (!isOpen)
                readyToClick = true;
            else
                topPart.SetActive(false);
        }

    }

    #region ClickableObject implementation

    public void doClick()
    {
        if (!readyToClick)
            return;
        // Cleared before anything else, so repeated clicks during the animation cannot grant a
        // second reward.
        readyToClick = false;

        //give one of item to user:
        int oldCount = PrefsHelper.howManyTreasuresWasOpened();
        // oldCount is read before this chest is marked opened. The first three opens give slow
        // motion, magnet and shield in that order; later ones are random. Example: two chests
        // opened before gives the shield.
        TREASURE_ITEMS itemToSave;
        PowerUpItem newPowerupItem;
        //After first level (without any boosts) two levels simple with power up on slowmotion with magnet
        //start randomize
        if (oldCount == 0)
        {
            itemToSave = TREASURE_ITEMS.SLOW_MOTION;
        }
        else if (oldCount == 1)
        {
            itemToSave = TREASURE_ITEMS.MAGNET;
        }
        else if (oldCount == 2)
        {
            itemToSave = TREASURE_ITEMS.SHIELD;
        }
        else
        {
            // Random.Range with ints excludes the upper bound, so this yields enum values 0, 1 or
            // 2.
            itemToSave = (TREASURE_ITEMS)UnityEngine.Random.Range(0, 3);
        }

        PrefsHelper.setTreasureAsOpened(thisTreasureId);
        switch (itemToSave)
        {
            case TREASURE_ITEMS.MAGNET:
                newPowerupItem = PowerupLoader.LoadPowerupData(POWERUP.MAGNET);
                newPowerupItem.count++;
                newPowerupItem.SaveData();
                break;
            case TREASURE_ITEMS.SLOW_MOTION:
                newPowerupItem = PowerupLoader.LoadPowerupData(POWERUP.SLOWMOTION);
                newPowerupItem.count++;
                newPowerupItem.SaveData();
                break;
            case TREASURE_ITEMS.SHIELD:
                newPowerupItem = PowerupLoader.LoadPowerupData(POWERUP.SHIELD);
                newPowerupItem.count++;
                newPowerupItem.SaveData();
                break;
            case TREASURE_ITEMS.KEY:
                break;
        }
        StartCoroutine(showDialog(itemToSave));
        // Logs POWERUP_OPEN with a parameter named after the item and value 1.
        FirebaseAnalytics.LogEvent(
            "POWERUP_OPEN",
            itemToSave.ToString(),
            1);

    }

    /// <summary>
    /// The particles rise from local y = 0 to 1 at 3 units per scaled second, taking about a third
    /// of a second. Then the dialog appears, and the particles switch off after 0.2 real seconds.
    /// </summary>
    IEnumerator showDialog(TREASURE_ITEMS item)
    {
        particleObj.SetActive(true);
        Vector3 pPoz = particleObj.transform.localPosition;
        pPoz.y = 0;
        do
        {
            particleObj.transform.localPosition = pPoz;
            yield return null;
            pPoz.y += Time.deltaTime * 3;
        } while (pPoz.y < 1);

        DialogManager.instance.showTreasureOpened(item);
        topPart.SetActive(false);
        yield return new WaitForSecondsRealtime(0.2f);
        particleObj.SetActive(false);
    }
    #endregion ClickableObject implementation
}
