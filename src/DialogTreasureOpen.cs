/*
 * Reward dialog that shows only the UI object for the given treasure item and writes that item's
 * description into the title and the body. ItemsToShow is the serializable inspector entry that
 * pairs an item type with its object and text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialogTreasureOpen : DialogExitImplementation, MonoDialog
{
    public ItemsToShow[] ui_list;
    public Text textToShow;
    public Text textTitle;

    public void setupDialog(TREASURE_ITEMS item)
    {
        for(int i = 0; i< ui_list.Length; i++)
        {
            if(ui_list[i].itemType == item)
            {
                ui_list[i].objectToShow.SetActive(true);
                // Appends rather than replaces, so the body keeps its prefab text as a prefix; a
                // type listed twice appends twice.
                textToShow.text = textToShow.text + ui_list[i].description;
                textTitle.text = ui_list[i].description;
            }
            else
            {
                ui_list[i].objectToShow.SetActive(false);
            }
        }
    }

    void MonoDialog.cancelAction()
    {
        
    }
}

[Serializable]
public class ItemsToShow
{
    public TREASURE_ITEMS itemType;
    public GameObject objectToShow;
    public string description;
    public ItemsToShow(TREASURE_ITEMS itemType, GameObject objects)
    {
        this.itemType = itemType;
        objectToShow = objects;
    }
}
