/*
 * Singleton that creates dialog prefabs as children of its own transform and keeps them on a
 * stack, with one shared backdrop placed just under the top dialog. Opening the first dialog saves
 * Time.timeScale and sets it to 0. Closing the last one destroys the backdrop and restores the
 * saved scale. Escape goes first to Chartboost, then closes the top dialog; with no dialog open it
 * shows pause in the game scene or quit on the map screen. The static dialogTime and inAdsMode let
 * DialogExitImplementation throttle and block closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DialogManager : MonoBehaviour {

    public GameObject dialogBackgrop;
    public GameObject dialogPlayGame;
    public GameObject dialogWinner;
    public GameObject dialogPause;
    public GameObject dialogTreasureOpened;
    public GameObject dialogGate;
    public GameObject dialogNA;
    public GameObject dialogShop;
    public GameObject dialogPurchaseError;
    public GameObject dialogWatchAds;
    public GameObject dialogQuitGame;
    public GameObject dialogRateMe;

    /// <summary>
    /// Live dialog instances; the top of the stack is the visible, front-most dialog.
    /// </summary>
    Stack<GameObject> activeDialog;
    GameObject activeBackrop;
    GameObject nextDialog;

    public static DialogManager instance;

    public static float dialogTime;

    public static bool inAdsMode = false;

    /// <summary>
    /// Time scale saved when the first dialog opens and restored when the last one closes.
    /// </summary>
    float timeScaleBeforePause = 1;

    private void Awake()
    {
        // Each Awake overwrites instance, so the most recently woken manager receives every static
        // call.
        instance = this;

        // Removes any children placed under the manager in the scene, so only dialogs and the
        // backdrop created here live under it.
        foreach(Transform child in transform)
        {
            Destroy(child.gameObject);
        }

        activeDialog = new Stack<GameObject>();
    }

    public bool showingDialog()
    {
        return activeDialog != null && activeDialog.Count > 0;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // When Chartboost handles the back press itself, no dialog is closed or opened.
            if (ChartboostSDK.CBExternal.onBackPressed())
            {
                return;
            }
            else if (showingDialog())
            {
                closeDialogWithAction();
            }
            else
            {
                Scene scene = SceneManager.GetActiveScene();
                if (scene.name.Equals(Constants.GameSceneName))
                {
                    showPauseDialog();
                }
                else if (scene.name.Equals(Constants.MapSelectName))
                {
                    showQuitGame();
                }
            }
        }
    }

    void showDialog(GameObject inst)
    {
        // Every open clears inAdsMode and stamps dialogTime, which starts the 0.2 s window in
        // which ExitDialog ignores closes.
        inAdsMode = false;
        dialogTime = Time.unscaledTime;

        if (activeBackrop == null) // backgrop nebuvo, ji reikia parodyti
        {
            activeBackrop = Instantiate(dialogBackgrop);
            activeBackrop.transform.SetParent(transform, false);

            // Only the first dialog of a stack saves and zeroes the time scale, so a stacked
            // dialog never replaces the saved value with 0.
            timeScaleBeforePause = Time.timeScale;
            Time.timeScale = 0;
        }
        else // backgrop buvo, jis dar rodomas, svarbu buvo sujungti antr langa kuris turi buti virsuj. 
        {
            // Moving the backdrop last before adding the new dialog puts it above older dialogs
            // and just under the new one: [backdrop, A] becomes [A, backdrop] and then [A,
            // backdrop, B].
            activeBackrop.transform.SetAsLastSibling();
        }

        GameObject dialogObject = Instantiate(inst);
        dialogObject.transform.SetParent(transform, false);
        activeDialog.Push(dialogObject);
    }

    public void showQuitGame()
    {
        showDialog(dialogQuitGame);
    }

    public void showPurchaseError()
    {
        showDialog(dialogPurchaseError);
    }

    public void showDialogNA()
    {
        showDialog(dialogNA);
    }

    public void showPauseDialog()
    {
        showDialog(dialogPause);
    }

    public void showAdsDialog()
    {
        showDialog(dialogWatchAds);
    }

    public void showRateMeDialog()
    {
        showDialog(dialogRateMe);
    }

    public void showShopDialog(int tab = 0, bool noChange = false)
    {
        showDialog(dialogShop);
        // Peek returns the instance just pushed; setup runs after Instantiate has run its Awake
        // but before its Start.
        UIShopPanel shopPanel = activeDialog.Peek().GetComponent<UIShopPanel>();
        if (shopPanel != null)
        {
            shopPanel.setActiveTab(tab, noChange);
        }
    }
    public void showPlayGame(NewMapData map, int coins, int mapID)
    {
        showDialog(dialogPlayGame);
        DialogPlayGame playGameDialog = activeDialog.Peek().GetComponent<DialogPlayGame>();
        if (playGameDialog != null)
        {
            playGameDialog.setupDialog(map, coins, mapID);
        }
    }
    public void showGateDialog(int limitToOpen, string mapID, GateItem gateItem)
    {
        showDialog(dialogGate);
        DialogGate gateDialog = activeDialog.Peek().GetComponent<DialogGate>();
        if (gateDialog != null)
        {
            gateDialog.setupDialog(limitToOpen, mapID, gateItem);
        }
    }
    public void showTreasureOpened(TREASURE_ITEMS item)
    {
        showDialog(dialogTreasureOpened);
        DialogTreasureOpen treasureDialog = activeDialog.Peek().GetComponent<DialogTreasureOpen>();
        if (treasureDialog != null)
        {
            treasureDialog.setupDialog(item);
        }
    }
    public void showWinner(int stars)
    {
        showDialog(dialogWinner);
        DialogWinner winnerDialog = activeDialog.Peek().GetComponent<DialogWinner>();
        if (winnerDialog != null)
        {
            winnerDialog.setupDialog(stars);
        }
    }

    /// <summary>
    /// Called after a pop. If dialogs remain, the backdrop moves down one sibling. Destroy is
    /// deferred, so the popped dialog is still a sibling: [A, backdrop, B] becomes [backdrop, A,
    /// B], and then [backdrop, A] once B is gone.
    /// </summary>
    void hideBackdrop()
    {
        if (!showingDialog()) // jeigu visi dialogai nuimti, isimt backgrounda.
        {
            Destroy(activeBackrop);
            Time.timeScale = timeScaleBeforePause;
        }
        else
        {
            // jeigu turim daugiau nei vienan dialoga, nuleidziam backgrounda sluoksniu.
            activeBackrop.transform.SetSiblingIndex(activeBackrop.transform.GetSiblingIndex() - 1);
        }
    }

    /// <summary>
    /// Closes the top dialog without running cancelAction, so button actions avoid the Escape
    /// behaviour. On an empty stack Pop throws InvalidOperationException.
    /// </summary>
    public void dissmisDialog() // naudojami mygtukai
    {
        GameObject oldDialog = activeDialog.Pop();
        Destroy(oldDialog);
        hideBackdrop();
    }

    /// <summary>
    /// Used for Escape and ExitDialog. It pops the top dialog, runs its MonoDialog.cancelAction,
    /// destroys it and adjusts the backdrop. An empty stack returns silently.
    /// </summary>
    public void closeDialogWithAction() // naudojamas escape mygtuko paspaudimui
    {
        if (! showingDialog()) { return; }

        GameObject oldDialog = activeDialog.Pop();

        MonoDialog m = oldDialog.GetComponent<MonoDialog>();

        if (m != null)
        {
            // cancelAction runs before hideBackdrop. A dialog opened from it, such as DialogAds
            // opening the treasure dialog, reuses the existing backdrop, so Time.timeScale stays 0
            // and the saved scale is kept.
            m.cancelAction();
        }

        Destroy(oldDialog);
        hideBackdrop();

        if (nextDialog != null)
        {
            showDialog(nextDialog);
            nextDialog = null;
        }
    }
}
