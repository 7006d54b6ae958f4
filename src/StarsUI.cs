/*
 * Turns on the first n of three star objects and hides the rest; n = 2 shows stars 0 and 1, and
 * stars needs at least three entries.
 */
using UnityEngine;

public class StarsUI : MonoBehaviour
{
    public GameObject[] stars;

    public void setupStars(int n)
    {
        for(int i = 0; i < 3; i++)
        {
            if(i >= n)
            {
                stars[i].SetActive(false);
            }
            else
            {
                stars[i].SetActive(true);
            }
        }
    }
}
