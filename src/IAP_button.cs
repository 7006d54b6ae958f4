/*
 * Fills a purchase button's price, count and discount texts from the values passed to setupButton.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAP_button : MonoBehaviour {

    public Text textPrice;
    public Text textDiscount;
    public GameObject objDiscount;

    public Image smallImage;
    public Image bigImage;

    public Text textCount;

	public void setupElement(PurchasableItem item)
    {

    }

    public void setupButton(int count, int discount, string price, string iapID)
    {
        // A null or empty price shows "Buy now!" instead.
        if (price == null || price.Length <= 0){
            textPrice.text = "Buy now!";
        }else{
            textPrice.text = price;
        }

        textCount.text = "x " + count;

        // A discount of zero or below hides both the label and its badge; 20 shows the badge with
        // "20% FREE".
        if (discount <= 0){
            textDiscount.gameObject.SetActive(false);
            objDiscount.gameObject.SetActive(false);
        }else{
            textDiscount.gameObject.SetActive(true);
            objDiscount.gameObject.SetActive(true);
            textDiscount.text = discount + "% FREE";
        }
    }
}
