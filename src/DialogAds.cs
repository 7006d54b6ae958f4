/*
 * Shows a rewarded ad from a dialog. When the ad finishes, it grants one random power-up and
 * queues a treasure-opened dialog to appear when this dialog closes. doShowAds sets
 * DialogManager.inAdsMode so ExitDialog ignores close requests while the ad runs. The result
 * callback records the ad time and hides the on-screen ads button. A coroutine then clears the
 * flag and closes the dialog, and the close runs cancelAction, which opens the reward dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class DialogAds : DialogExitImplementation, MonoDialog {

    bool showTreasureOpenDialog = false;
    TREASURE_ITEMS t;

    public void doShowAds()
    {
        DialogManager.inAdsMode = true;
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show(Constants.AD_SHOP, options);
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");

                PrefsHelper.setLastAdsDate(Constants.AD_SHOP);

                ButtonAds buttonAdsScreen = FindObjectOfType<ButtonAds>();
                if(buttonAdsScreen != null)
                {
                    buttonAdsScreen.adsButton.SetActive(false);
                }

                // Random.Range with int bounds excludes the upper bound, so only ids 0, 1 or 2 are
                // picked.
                PowerUpItem item = PowerupLoader.LoadPowerupData(UnityEngine.Random.Range(0, 3));
                item.count++;
                item.SaveData();

                // Maps the power-up id to its treasure item for the reward dialog; any other id
                // leaves t as it was.
                switch (item.id)
                {
                    case POWERUP.MAGNET:
                        t = TREASURE_ITEMS.MAGNET;
                        break;
                    case POWERUP.SLOWMOTION:
                        t = TREASURE_ITEMS.SLOW_MOTION;
                        break;
                    case POWERUP.SHIELD:
                        t = TREASURE_ITEMS.SHIELD;
                        break;
                }

                showTreasureOpenDialog = true;

                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }

        // Runs for every result, so skipped or failed ads also close the dialog, but with
        // showTreasureOpenDialog still false no reward dialog follows.
        StartCoroutine(disableAdsMode());
    }

    private IEnumerator disableAdsMode()
    {
        yield return new WaitForEndOfFrame();
        // The flag must be cleared before ExitDialog, because ExitDialog returns without closing
        // while inAdsMode is true.
        DialogManager.inAdsMode = false;
        ExitDialog();
    }

    void MonoDialog.cancelAction()
    {
        if (showTreasureOpenDialog)
        {
            DialogManager.instance.showTreasureOpened(t);
        }
    }
}
