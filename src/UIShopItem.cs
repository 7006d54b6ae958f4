/*
 * Sets up one shop button either as a paid pack or as a rewarded-ad offer. Each SetupElement
 * overload removes old click listeners before adding one, so reusing the button for another tab
 * never stacks handlers. The ad path remembers the power-up type and shows the ad with
 * HandleShowResult as its callback. It grants one item after a full view and clears
 * DialogManager's ad flag at the end of the frame.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System.Collections;

public class UIShopItem : MonoBehaviour
{
    public Text textPrice;
    public Text textDiscount;
    public GameObject objDiscount;
    public Image smallImage;
    public Image bigImage;
    public Text textCount;


    private int elementType;

    public void SetupElement(PurchasableItem product)
    {
        Button btn = GetComponent<Button>();
        btn.onClick.RemoveAllListeners();
        textCount.text = "x " + product.itemAmount;
        // A discount of zero or below hides both discount objects.
        if (product.itemDiscount <= 0)
        {
            textDiscount.gameObject.SetActive(false);
            objDiscount.gameObject.SetActive(false);
        }
        else
        {
            textDiscount.gameObject.SetActive(true);
            objDiscount.gameObject.SetActive(true);
            textDiscount.text = product.itemDiscount + "% OFF";                       
        }

        // A price value of zero means no store price was found, so the button shows BUY and opens
        // the purchase error dialog.
        if (product.itemPriceValue > 0)
        {
            btn.onClick.AddListener(() => //each item as an onClick method associated with it.
            {
                // The lambda captures this product, so the button buys the pack it was last set up
                // with.
                Purchaser.instance.BuyProductID(product.itemId, null);
            }
            );
            textPrice.text = product.itemPriceString;
        }
        else
        {
            btn.onClick.AddListener(() => //each item as an onClick method associated with it.
            {
                DialogManager.instance.showPurchaseError();
            }
            );
            textPrice.text = "BUY";
        }
        

    }

    //WATCH VIDEO 
    public void SetupElement(int type)
    {
        elementType = type;

        Button btn = GetComponent<Button>();
        btn.onClick.RemoveAllListeners();
        textCount.text = "x 1";
        textDiscount.gameObject.SetActive(false);
        objDiscount.gameObject.SetActive(false);

        textPrice.text = "Watch Ads";
        // The button is clickable only when an ad is ready and PrefsHelper allows one for this
        // placement.
        if (Advertisement.IsReady(Constants.AD_SHOP) && PrefsHelper.canShowAds(Constants.AD_SHOP))
        {
            btn.interactable = true;
            btn.onClick.AddListener(() => {
                // The flag is set before Show and cleared by disableAdsMode after the result
                // arrives.
                DialogManager.inAdsMode = true;
                ShowOptions options = new ShowOptions();
                options.resultCallback = HandleShowResult;
                Advertisement.Show(Constants.AD_SHOP, options);
            }
            );
        }
        else btn.interactable = false;

    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                // After a full view it records the ad time, disables the button until the next
                // setup, and adds one to the elementType power-up.
                PrefsHelper.setLastAdsDate(Constants.AD_SHOP);
                GetComponent<Button>().interactable = false;


                PowerUpItem pow = PowerupLoader.LoadPowerupData(elementType);
                pow.count += 1;
                pow.SaveData();

                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }

        // This runs for every result, including skipped and failed, so ad mode always ends.
        StartCoroutine(disableAdsMode());

    }

    IEnumerator disableAdsMode()
    {
        // Waiting for end of frame keeps inAdsMode true for the rest of the current frame.
        yield return new WaitForEndOfFrame();
        DialogManager.inAdsMode = false;
    }

}
