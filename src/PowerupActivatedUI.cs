/*
 * Flashes a panel for two seconds with only the child for the activated power-up shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerupActivatedUI : MonoBehaviour
{
    public GameObject panel;
    public GameObject[] objectsToShow;

    private void Start()
    {
        panel.SetActive(false);
    }

    public void showPowerupActivated(int objectToShow)
    {
        // The index follows the objectsToShow order; an index outside the array hides every child.
        for (int i = 0; i < objectsToShow.Length; i++)
        {
            if(i == objectToShow)
            {
                objectsToShow[i].SetActive(true);
            }
            else
            {
                objectsToShow[i].SetActive(false);
            }
        }

        StartCoroutine(showHideCorutine());
    }

    /// <summary>
    /// Realtime waiting keeps the two seconds steady while slow motion or a dialog changes
    /// Time.timeScale. Overlapping calls run separate coroutines, so an earlier one may hide the
    /// panel sooner.
    /// </summary>
    private IEnumerator showHideCorutine()
    {
        panel.SetActive(true);
        yield return new WaitForSecondsRealtime(2);
        panel.SetActive(false);
    }
}
