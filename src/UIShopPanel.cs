/*
 * Shows the shop tab for one power-up type. It sets the indicator, description and sprites, fills
 * the item slots with that type's catalogue entries, and turns the last slot into the watch-ad
 * offer. setActiveTab also switches between the normal tab view and a not-enough prompt that hides
 * the tab buttons. UITabManager on the same object calls it on tab clicks.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopPanel : DialogExitImplementation, MonoDialog
{
    public UIShopItem[] UIIAPs;
    public PowerupHUD itemIndicator;
    public Image indicatorImage;
    public Text itemDescription;
    public Text textWarning;

    PurchasableItem[] products;

    private int activeTabId = 0;

    public Sprite[] spritesMagnet;
    public Sprite[] spritesShield;
    public Sprite[] spritesTime;
    public Sprite[] spritesKey;

    private Sprite[][] allSprites;

    public GameObject[] hideInNoChange;
    public GameObject[] showInNoChange;

    bool _noChange = false;

    /// <summary>
    /// Indexed by tab id: 0 magnet, 1 shield, 2 slow-motion, 3 key. This matches the order of
    /// allSprites and the catalogue's item types.
    /// </summary>
    private string[] descriptions = new string[]{
        "Magnet attracts stars around you.",
        "Shield protects you from crash.",
        "Slow-motion slows down the time.",
        "Key allow you to open closed gate."
    };

    private string[] warnings = new string[]{
        "Magnets",
        "Shields",
        "Slow-motions",
        "Keys"
    };

    void Awake()
    {
        // setActiveTab and refreshUI index this array, so Awake must run before either is called.
        allSprites = new Sprite[][] { spritesMagnet, spritesShield, spritesTime, spritesKey };
    }
    
    public void setActiveTab(int tabID, bool noChange = false)
    {
        // Out-of-range ids are clamped; for example, 7 becomes 3 and -1 becomes 0.
        tabID = Mathf.Clamp(tabID, 0, 3);
        _noChange = noChange;
        activeTabId = tabID;
        itemIndicator.setupItem(tabID);
        indicatorImage.sprite = allSprites[tabID][0];
        itemDescription.text = descriptions[tabID];
        refreshUI();
        if (noChange)
        {
            for(int i = 0; i<hideInNoChange.Length; i++)
            {
                hideInNoChange[i].SetActive(false);
            }
            for (int i = 0; i < showInNoChange.Length; i++)
            {
                showInNoChange[i].SetActive(true);
            }
            textWarning.text = "Not enought "+ warnings[tabID] + "! Do you want to buy some?";
            GetComponent<UITabManager>().hideAll();
        }
        else
        {
            GetComponent<UITabManager>().changeUI(tabID);
            for (int i = 0; i < hideInNoChange.Length; i++)
            {
                hideInNoChange[i].SetActive(true);
            }
            for (int i = 0; i < showInNoChange.Length; i++)
            {
                showInNoChange[i].SetActive(false);
            }
        }
    }
    

    public void refreshUI()
    {
        if (Purchaser.instance != null)
        {
            products = Purchaser.instance.getAllItems();
        }
        
        int currentNumber = 0;
        // currentNumber carries over between slots, so each slot takes the next entry of the
        // active type in catalogue order. For tab 1, the scan skips entries 0 to 5 and fills slots
        // 0 to 2 with entries 6 to 8. Slots left when the entries run out keep their old content.
        for (int i = 0; i < UIIAPs.Length; i++) //for each product Icon as UI element
        {
            while(products != null && currentNumber < products.Length)
            {
                if (products[currentNumber].itemType == activeTabId)
                {                       
                       
                    UIIAPs[i].bigImage.sprite = allSprites[activeTabId][i];
                    UIIAPs[i].smallImage.sprite = allSprites[activeTabId][0];
                    UIIAPs[i].SetupElement(products[currentNumber]);
                       
                    currentNumber++;
                    break;                  
                }
                currentNumber++;
            }          
        }
        // The last slot is always reset as the ad offer, replacing any pack the loop placed there.
        UIIAPs[UIIAPs.Length - 1].SetupElement(activeTabId);
    }

    void MonoDialog.cancelAction()
    {

    }

}
