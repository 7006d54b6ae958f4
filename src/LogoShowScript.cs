/*
 * Waits one second after Start, then loads the scene named by Constants.MapSelectName.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LogoShowScript : MonoBehaviour {
    // Use this for initialization
    void Start () {
        StartCoroutine(goNext(1.0f));
    }

    IEnumerator goNext(float sleepTime)
    {
        yield return new WaitForSeconds(sleepTime);
        SceneManager.LoadScene(Constants.MapSelectName);
    }
}
