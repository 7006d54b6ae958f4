/*
 * Toggles the on and off graphics for four tabs and forwards tab clicks to the UIShopPanel on the
 * same object. changeUI shows the on graphic only for the chosen tab, and hideAll hides both sets.
 * Both assume each array has at least four entries.
 */
using UnityEngine;

public class UITabManager : MonoBehaviour{
    public GameObject[] onTabs;
    public GameObject[] offTabs;

    UIShopPanel shopPanel;
    void Start()
    {
        shopPanel = GetComponent<UIShopPanel>();
    }

    public void changeTab(int tabId)
    {
        changeUI(tabId);      
        shopPanel.setActiveTab(tabId);
    }

    public void changeUI(int tabId)
    {
        for (int i = 0; i < 4; i++)
        {
            onTabs[i].SetActive(tabId == i);
            offTabs[i].SetActive(!(tabId == i));
        }
    }

    public void hideAll()
    {
        for(int i = 0; i<4; i++)
        {
            onTabs[i].SetActive(false);
            offTabs[i].SetActive(false);
        }
    }
}
