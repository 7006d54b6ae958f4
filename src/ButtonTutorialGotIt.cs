/*
 * Tutorial "got it" button that stays invisible and ignores clicks for timeToActivate seconds,
 * then appears. A click marks the tutorial done in GameSystem and destroys the button's parent
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonTutorialGotIt : MonoBehaviour {

    private CanvasGroup canvasGroup;
    private bool buttonActive = false;
    public float timeToActivate = 2;

    private void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;

        StartCoroutine(showButtonCorutine(timeToActivate));
    }

    public void doClick()
    {
        if (!buttonActive) { return; }
        GameSystem.instance.doTutorialDone();
        Destroy(transform.parent.gameObject);
    }

    private IEnumerator showButtonCorutine(float delay)
    {
        // WaitForSeconds counts scaled time, so the delay is paused while Time.timeScale is 0.
        yield return new WaitForSeconds(delay);
        canvasGroup.alpha = 1;
        buttonActive = true;
    }
}
