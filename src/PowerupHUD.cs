/*
 * HUD button for one power-up type. It shows the saved count and refreshes when the M_POWERUP
 * message fires. A click activates the power-up, spends one and saves the count. With none left,
 * it opens the shop on that type's tab, unless GameSystem reports the tutorial as shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerupHUD : MonoBehaviour
{
    public Text textCount;
    public POWERUP_TYPE type;

    public GameObject objectAfterClick; //objektas, kuris parodomas nebepaspaudziamas

    private PowerUpItem thisPowerupItem;

    // Use this for initialization
    void Start()
    {
        setupItem((int)type);

        // Paired with RemoveListener in OnDestroy, so the messenger holds no handler for a
        // destroyed button.
        Messenger.AddListener(Constants.M_POWERUP, checkChanges);

        if(objectAfterClick != null)
        {
            objectAfterClick.SetActive(false);
        }
    }

    private void checkChanges()
    {
        setupItem((int)type);
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener(Constants.M_POWERUP, checkChanges);
    }

    public void setupItem(int intType)
    {
        type = (POWERUP_TYPE)intType;
        // Reloads the item from storage each time, so counts changed elsewhere appear after the
        // message.
        setupItem(PowerupLoader.LoadPowerupData(intType));
    }

    private void setupItem(PowerUpItem i)
    {
        thisPowerupItem = i;
        refreshUI();
    }

    private void refreshUI()
    {
        textCount.text = string.Empty + thisPowerupItem.count;
    }

    public void doClick()
    {
        // A count of zero or below spends nothing and activates nothing.
        if(thisPowerupItem.count <= 0)
        {
            if(GameSystem.instance != null && GameSystem.instance.isTutorialShowed())
            {
                return;
            }
            DialogManager.instance.showShopDialog((int)type, true);
            return;
        }

        PowerupActivatedUI powerupActivatedUI = FindObjectOfType<PowerupActivatedUI>();

        switch (type)
        {
            case POWERUP_TYPE.MAGNET:
                // An already active magnet or shield returns before the count is spent, and the
                // same holds for the checks below.
                if (POWERUP.magnetIsActive) { return; }
                POWERUP.magnetIsActive = true;

                if (powerupActivatedUI != null)
                {
                    powerupActivatedUI.showPowerupActivated((int)type);
                }

                showAfterObject();
                break;
            case POWERUP_TYPE.SHIELD:
                if (POWERUP.shieldIsActive) { return; }
                POWERUP.shieldIsActive = true;

                if (powerupActivatedUI != null)
                {
                    powerupActivatedUI.showPowerupActivated((int)type);
                }

                showAfterObject();
                break;
            case POWERUP_TYPE.SLOWMOTION:
                // Slow motion counts as active only when timeScale is exactly 0.6; in that case
                // the click returns without spending.
                if(Time.timeScale == 0.6f) { return; }
                Time.timeScale = 0.6f;

                if (powerupActivatedUI != null)
                {
                    powerupActivatedUI.showPowerupActivated((int)type);
                }

                showAfterObject();
                break;
            case POWERUP_TYPE.KEY:
                // A key opens gates on the map only: here it shows the dialog and spends nothing.
                DialogManager.instance.showDialogNA();
                return;
        }

        // Reached only after a power-up was activated.
        thisPowerupItem.count--;
        thisPowerupItem.SaveData();
        refreshUI();

        if (GameSystem.instance != null)
        {
            GameSystem.instance.hideTutorial();
        }

        // Firebase.
        Firebase.Analytics.FirebaseAnalytics.LogEvent("POWERUP_USE", type.ToString(), 1);
    }
    private void showAfterObject()
    {
        if (objectAfterClick == null)
        {
            return;
        }
        objectAfterClick.SetActive(true);
        textCount.gameObject.SetActive(false);
        // Hides the button itself and shows objectAfterClick in its place, so it cannot be pressed
        // again; without objectAfterClick the button stays active.
        this.gameObject.SetActive(false);
    }
}
