/*
 * Lock window for a gate. It shows how many more collected coins are needed and counts down to the
 * stored opening time, closing itself at zero. A finished rewarded ad takes 4 hours off the wait
 * and a key power-up takes 24. Both change the stored time, the local countdown target and the
 * GateItem by the same amount so all three agree. setupDialog loads the target time and starts the
 * countdown, so it must run before the countdown can show anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class DialogGate : DialogExitImplementation, MonoDialog
{
    public Text textTimer;
    public Text textMissingStars;
    public Button buttonAds;

    private string _mapID;
    DateTime timeWhenGateWillOpen;
    private GateItem _gateItem;

    private void Start()
    {
        // Checked only once at Start: the ad button is disabled when the placement isn't ready or
        // PrefsHelper's ad rule refuses this placement.
        if (! Advertisement.IsReady(Constants.AD_GATE)
            || ! PrefsHelper.canShowAds(Constants.AD_GATE))
        {
            buttonAds.interactable = false;
        }
    }

    public void setupDialog(int limitToOpen, string mapID, GateItem gateItem)
    {
        _mapID = mapID;
        _gateItem = gateItem;

        timeWhenGateWillOpen = PrefsHelper.timeWhenGateOpen(mapID);

        // The missing count is the limit minus all collected coins; a limit of 30 with 22
        // collected shows 8. The result is not clamped, so it goes negative if more coins were
        // collected than the limit.
        textMissingStars.text = (limitToOpen - SceneParams.allCollectedCoins) + string.Empty;

        StartCoroutine(timeUpdater());
    }

    /// <summary>
    /// Formats seconds as "HH : MM : SS" and clamps negatives to zero. For example, 3725 gives 1
    /// hour, 62 % 60 = 2 minutes and 5 seconds, shown as "01 : 02 : 05". Integer division happens
    /// before Mathf.Floor, so the floor changes nothing. Hours are not wrapped, so 90000 shows "25
    /// : 00 : 00".
    /// </summary>
    public static string secToTime(int sec)
    {
        if(sec < 0)
        {
            sec = 0;
        }

        int hours = (int)Mathf.Floor(sec / 60 / 60);
        int min = (int)Mathf.Floor(sec / 60 % 60);
        int secs = sec % 60;
        return string.Format("{0:D2} : {1:D2} : {2:D2}", hours, min, secs);
    }

    private IEnumerator timeUpdater()
    {
        TimeSpan timeDiff;

        do
        {
            // The remaining time is recomputed from DateTime.Now on every tick, so cuts made by
            // ads or keys show on the next tick. The wait uses realtime because Time.timeScale is
            // 0 while a dialog is open.
            timeDiff = timeWhenGateWillOpen - DateTime.Now;
            textTimer.text = secToTime((int)timeDiff.TotalSeconds);
            yield return new WaitForSecondsRealtime(1);
        }
        while (timeDiff.TotalSeconds > 0);

        // Reached once the remaining time is zero or less, after one last display of "00 : 00 :
        // 00". ExitDialog closes the top dialog, so a dialog stacked above this one (the shop that
        // doUnlock opens) is waited out first.
        while (transform.GetSiblingIndex() < transform.parent.childCount - 1)
        {
            yield return null;
        }
        ExitDialog();
    }

    void MonoDialog.cancelAction()
    {

    }

    public void ShowRewardedAd()
    {
        // Does nothing when no ad is ready.
        if (Advertisement.IsReady(Constants.AD_GATE))
        {
            DialogManager.inAdsMode = true;
            var options = new ShowOptions();
            options.resultCallback = HandleShowResult;
            Advertisement.Show(Constants.AD_GATE, options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                // The same 4 hours come off the saved time, the local target and the GateItem, in
                // that order.
                PrefsHelper.setGateTimeMinusXhours(_mapID, 4);
                timeWhenGateWillOpen = timeWhenGateWillOpen.AddHours(-4.0);
                _gateItem.updateTimeWhenGateWillOpen(timeWhenGateWillOpen);

                PrefsHelper.setLastAdsDate(Constants.AD_GATE);
                // Only one rewarded view is allowed per dialog, since the button stays disabled
                // after it.
                buttonAds.interactable = false;

                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }

        // Only clears the ads flag; unlike DialogAds, the gate dialog stays open afterwards.
        StartCoroutine(disableAdsMode());
    }

    private IEnumerator disableAdsMode()
    {
        yield return new WaitForEndOfFrame();
        DialogManager.inAdsMode = false;
    }

    public void doUnlock()
    {
        // Spends one key if any are saved; with none, opens the shop on the key tab, stacked above
        // this dialog.
        PowerUpItem item = PowerupLoader.LoadPowerupData((int)POWERUP_TYPE.KEY);
        if (item.count > 0)
        {
            item.count--;
            item.SaveData();

            actualUnlock();
        }
        else
        {
            DialogManager.instance.showShopDialog((int)POWERUP_TYPE.KEY, true);
        }
    }

    private void actualUnlock()
    {
        // Takes 24 hours off the saved time, the local target and the GateItem alike; the running
        // countdown closes the dialog on its next tick if the time has passed.
        PrefsHelper.setGateTimeMinusXhours(_mapID, 24);
        timeWhenGateWillOpen = timeWhenGateWillOpen.AddHours(-24.0);
        _gateItem.updateTimeWhenGateWillOpen(timeWhenGateWillOpen);
    }
}
