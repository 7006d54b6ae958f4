/*
 * Data holder for a store item. The constructor sets id, type, name and amount, with the discount
 * defaulting to 0. Price text, price value and currency code are public fields left for other code
 * to assign.
 */
using UnityEngine;

public class PurchasableItem
{
    public string itemName;
    public int itemType;
    public int itemAmount;
    public string itemId;

    public string itemPriceString;
    public float itemPriceValue;
    public string itemCurencyCode;

    public int itemDiscount; //nuolaida


    public PurchasableItem(string id, int type, string name, int amount, int discount = 0)
    {
        itemId = id;
        itemName = name;
        itemType = type;
        itemAmount = amount;

        itemDiscount = discount;
    }
}
