/*
 * Logs the click and tells the scene's FunnyMenu to stop its wave and start its hide animation.
 */
using UnityEngine;

public class ButtonPlay : MonoBehaviour
{
    public void doPlay()
    {
        Debug.Log("CLICKED");
        FindObjectOfType<FunnyMenu>().hideAnimation();
    }
}
