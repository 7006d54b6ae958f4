/*
 * Drives a tutorial tap hint. A finger fades in and slides down to tap, then fades out while
 * rising, and circles grow and fade in staggered waves. Awake caches transforms and staggers the
 * circle timers, and Start takes positions from the finger's editor placement. fingerDown and
 * fingerUp run coroutines, and Update advances the circles while startCircleAnimation and
 * endCircleAnimation switch the loop on and off. All timing uses scaled time, so the hint freezes
 * while Time.timeScale is 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimatorHelper : MonoBehaviour{
    public Image fingerImage;
    public Image fingerShadow;
    private RectTransform fingerRect;
    public Image[] circles;
    private RectTransform[] circleRects;
    /// <summary>
    /// Per-circle clock in seconds; a negative value is a delay before that circle appears.
    /// </summary>
    private float[] animationTime;
    private int count;
    private bool doAnimation;

    private const float FADE_IN_TIME = 0.20f;
    private const float FADE_OUT_TIME = 0.30f;
    private const float CIRCLE_TIME = 1.3f;

    /// <summary>
    /// Seconds since endCircleAnimation, used to cap the brightness of circles still moving.
    /// </summary>
    private float noAnimationTime;

    private Vector2 positionStart;
    private Vector2 positionEnd;
    private Vector2 positionParking;

    Color COLOR_WHITE = new Color(1f, 1f, 1f, 1.0f);
    Color COLOR_INVISBLE = new Color(1f, 1f, 1f, 0f);
    Vector3 SCALE_START = new Vector3(0.4f, 0.4f, 1f);
    Vector3 SCALE_END = new Vector3(1.5f, 1.5f, 1f);

    private void Awake()
    {
        fingerRect = fingerImage.GetComponent<RectTransform>();

        count = circles.Length;
        circleRects = new RectTransform[count];
        animationTime = new float[count];
        for (int i = 0; i < count; i++)
        {
            circleRects[i] = circles[i].GetComponent<RectTransform>();
            // Staggers the circles 0.43 s apart: circle 0 starts at 0, circle 1 at -0.43 and
            // circle 2 at -0.86.
            animationTime[i] = -0.43f * i;
        }
    }

    void Start () {
        fingerImage.color = COLOR_INVISBLE;

        // The finger's editor position is the tap point. It starts 42 units above that point and
        // parks 24 higher, 66 above, when lifted.
        positionStart   = fingerRect.anchoredPosition + Vector2.up * 42;
        positionEnd     = fingerRect.anchoredPosition;
        positionParking = positionStart + Vector2.up * 24;

        for (int i = 0; i < count; i++)
        {
            // All circles sit at a fixed offset of (-88, -109) from the tap point, and the shadow
            // sits at the first circle.
            circleRects[i].anchoredPosition = positionEnd - new Vector2(88, 109);
            circles[i].color = COLOR_INVISBLE;
        }

        fingerShadow.color = COLOR_INVISBLE;
        fingerShadow.GetComponent<RectTransform>().anchoredPosition = circleRects[0].anchoredPosition;
    }

    public void startCircleAnimation()
    {
        doAnimation = true;
        noAnimationTime = 0f;
    }

    public void endCircleAnimation()
    {
        doAnimation = false;
        noAnimationTime = 0f;
    }

    public void fingerDown()
    {
        StartCoroutine(fingerDownCorutine());
    }

    public void fingerUp()
    {
        StartCoroutine(fingerUpCorutine());
    }

    private IEnumerator fingerDownCorutine()
    {
        float t = 0;
        Debug.Log("fingerDownCorutine() START");
        do
        {
            // t * 4 reaches full opacity at 0.25 s; Color.Lerp clamps beyond that.
            fingerImage.color = Color.Lerp(COLOR_INVISBLE, COLOR_WHITE, t * 4);
            t += Time.deltaTime;
            yield return null;
        }
        while (t < 0.25f);

        fingerImage.color = COLOR_WHITE;

        // Keeps the leftover time past 0.25 s so the slide starts where the fade ended.
        t -= 0.25f;
        do
        {
            fingerRect.anchoredPosition = Vector2.Lerp(positionStart, positionEnd, t * 4);
            t += Time.deltaTime;
            yield return null;
        }
        while (t < 0.25f);

        // Snaps to the tap point, because the last loop step can stop short of t * 4 = 1.
        fingerRect.anchoredPosition = positionEnd;
        Debug.Log("fingerDownCorutine() END");
    }

    private IEnumerator fingerUpCorutine()
    {
        Debug.Log("fingerUpCorutine() START");
        float t = 0;
        do
        {
            // Over 0.5 s (t * 2) the finger fades out and rises to the parking spot, then jumps
            // back to positionStart while invisible, ready for the next fingerDown.
            fingerImage.color = Color.Lerp(COLOR_WHITE, COLOR_INVISBLE, t * 2);
            
            fingerRect.anchoredPosition = Vector3.Lerp(positionEnd, positionParking, t * 2);

            t += Time.deltaTime;
            yield return null;
        }
        while (t < 0.5f);

        fingerImage.color = COLOR_INVISBLE;
        fingerRect.anchoredPosition = positionStart;

        Debug.Log("fingerUpCorutine() END");
    }

    void Update () {

        bool allCounterReady = true;

        for (int i = 0; i < count; i++)
        {
            if (animationTime[i] >= 0)
            {
                // Scale grows from 0.4 to 1.5 over 1.3 s. The first half fades in within 0.2 s and
                // the second half fades out over the last 0.3 s. At 1.0 s the factor is (1.0 - 1.3
                // + 0.3) / 0.3 = 0 and at 1.3 s it is 1. Lerp clamps, so the circle stays fully
                // white from 0.2 s to 1.0 s.
                circleRects[i].localScale = Vector3.Lerp(SCALE_START, SCALE_END, animationTime[i] / CIRCLE_TIME);
                if (animationTime[i] < CIRCLE_TIME / 2.0)
                {
                    circles[i].color = Color.Lerp(COLOR_INVISBLE, COLOR_WHITE, animationTime[i] / FADE_IN_TIME);
                }
                else
                {
                    circles[i].color = Color.Lerp(COLOR_WHITE, COLOR_INVISBLE, (animationTime[i] - CIRCLE_TIME + FADE_OUT_TIME) / FADE_OUT_TIME);
                }

                if (!doAnimation)
                {
                    // While stopping, every circle's alpha is capped by one shared fade that
                    // reaches zero 0.3 s after endCircleAnimation.
                    Color lerpColor = Color.Lerp(COLOR_WHITE, COLOR_INVISBLE, noAnimationTime / FADE_OUT_TIME);
                    if (circles[i].color.a > lerpColor.a)
                    {
                        circles[i].color = lerpColor;
                    }
                }
            }

            // When stopped, circles strictly between 0 and 1.3 s keep advancing to finish their
            // cycle, while circles at 0 or below stay frozen.
            if (doAnimation || (animationTime[i] > 0 && animationTime[i] < CIRCLE_TIME))
            {
                animationTime[i] += Time.deltaTime;
            }

            // While looping, a circle past 1.3 s moves back by one cycle, which keeps the stagger
            // between circles.
            if (doAnimation && animationTime[i] > CIRCLE_TIME)
            {
                animationTime[i] -= CIRCLE_TIME;
            }

            // The reset below happens only when every circle's clock has reached 1.3 s while
            // stopped.
            if (!doAnimation && animationTime[i] < CIRCLE_TIME)
            {
                allCounterReady = false;
            }
        }

        if (!doAnimation)
        {
            noAnimationTime += Time.deltaTime;
        }

        if (allCounterReady && !doAnimation)
        {
            // Restores the staggered start times and hides every circle, ready for the next
            // startCircleAnimation.
            for (int i = 0; i < count; i++)
            {
                animationTime[i] = -0.43f * i;
                circles[i].color = COLOR_INVISBLE;
            }
        }
    }
}
