/*
 * Horizontal drag scrolling with momentum for the menu camera, clamped between zero and a right
 * limit. Two background panels leapfrog each other so the background looks endless. Start restores
 * the saved x and places the panels around it. Update follows the finger while pressed, estimates
 * a release speed from about the last quarter second of samples, and then lets that speed decay.
 * Drag input is ignored while a dialog is open.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollingCamera : MonoBehaviour {
    private bool isDown;
    private Vector2 touchPoz;
    private float speed;
    private Vector2 startPoz;
    private Vector3 transformStartPoz;
    /// <summary>
    /// Per-frame samples of frame time and finger x, collected during one drag.
    /// </summary>
    private List<SCROLL_DATA> scrollPoz;

    public Transform[] bgPanels;
    public Texture carLightTexture;

    private float _lockedX;
    private const float panelSize = 56f;
    private float minChange = -1f;
    private float maxChange = 1f;

    private class SCROLL_DATA
    {
        public float t;
        public float xPoz;
        public SCROLL_DATA(float t, float xPoz)
        {
            this.t = t;
            this.xPoz = xPoz;
        }
    }

    /// <summary>
    /// Only the first positive value is kept. Until one is set, the clamp in Update holds the
    /// camera at x = 0.
    /// </summary>
    public void setLockedX(float x)
    {
        if(_lockedX<=0f)
        {
            _lockedX = x;
        }
    }

    // Use this for initialization
    void Start () {

        float lastPoz = PrefsHelper.getCameraX();
        transform.position = new Vector3(lastPoz, transform.position.y, transform.position.z);
        Time.timeScale =1f; 
        // Nearest multiple of the panel size to the saved x. For example, 70 rounds to 56; since
        // 56 < 70, the second panel goes to 112 and the switch bounds become 55 and 113.
        int centerPoz = (int)(Mathf.RoundToInt (lastPoz/panelSize)*panelSize);

        Vector3 p = bgPanels[0].transform.position;
        p.x = centerPoz;
        bgPanels[0].transform.position = p;

        if(centerPoz < lastPoz)
        {
            bgPanels[1].transform.position = p + Vector3.right * panelSize;
            minChange = centerPoz -1;
            maxChange = centerPoz + panelSize + 1;
        }
        else
        {
            bgPanels[1].transform.position = p - Vector3.right * panelSize;
            minChange = centerPoz - panelSize -1;
            maxChange = centerPoz + 1;
        }

    }
    
    // Update is called once per frame
    void Update () 
    {
        Vector3 poz = transform.position;

        bool okPoz = ! DialogManager.instance.showingDialog();

        if(okPoz)
        {
            if (Input.GetMouseButtonDown (0)) 
            {
                isDown =true;
                startPoz = Input.mousePosition;
                transformStartPoz = poz;

                scrollPoz = new List<SCROLL_DATA>();
            }
            else if(isDown && scrollPoz!= null)
            {

                touchPoz = Input.mousePosition;
                // A full screen-width drag moves the camera 40 units, in the opposite direction to
                // the finger.
                poz = transformStartPoz + Vector3.right* (startPoz.x - touchPoz.x)/Screen.width *40f ;

                scrollPoz.Add(new SCROLL_DATA(Time.deltaTime, touchPoz.x));
            }
        }


        if (Input.GetMouseButtonUp (0)) 
        {
            isDown = false;

            float deltaT = 0f;
            float deltaX = 0f;

            if(scrollPoz != null && scrollPoz.Count>0)
            {
                float lastX = scrollPoz[scrollPoz.Count-1].xPoz;

                // Walks from the newest sample backwards, summing frame times until they pass 0.25
                // s. deltaX becomes the x of the oldest sample reached minus the newest x. Index 0
                // is never used, so a drag with only one sample gives zero speed.
                for(int i=scrollPoz.Count-1; i>0; i--)
                {
                    deltaT+=scrollPoz[i].t;
                    deltaX =scrollPoz[i].xPoz-lastX;

                    if(deltaT >0.25f)
                    {
                        break;
                    }
                }
            }

            if(deltaT > 0f)
            {
                // For example, a finger moving 100 px left on a 1000 px screen over 0.25 s gives
                // 40 × 100 / 1000 / 0.25 = 16 units per second to the right.
                speed = 40f * deltaX/Screen.width/deltaT;
            }
            else
            {
                speed = 0f;
            }
        }
        if(!isDown && speed != 0)
        {
            poz += Vector3.right *speed *Time.deltaTime;

            if(speed>0)
            {
                // Each frame removes 2·|speed|·dt, a roughly exponential slowdown, and stops at
                // zero instead of reversing.
                speed-=2*Mathf.Abs(speed)* Time.deltaTime;
                if(speed < 0f)
                {
                    speed = 0f;
                }
            }
            else
            {
                speed+=2*Mathf.Abs(speed) * Time.deltaTime;
                if(speed > 0f)
                {
                    speed = 0f;
                }
            }

        }

        poz.x = Mathf.Clamp(poz.x, 0, _lockedX);

        transform.position = poz;


        // Crossing the upper bound moves the panel farther from the camera two panel widths ahead
        // and shifts both bounds by one panel. From bounds 55..113 at x = 114, the panel at 56
        // moves to 168 and the bounds become 111..169.
        if(poz.x > maxChange)
        {
            getFarestPlane(poz.x).position += Vector3.right * panelSize *2;
            maxChange += panelSize;
            minChange += panelSize;

        }
        if(poz.x < minChange)
        {
            getFarestPlane(poz.x).position -= Vector3.right * panelSize *2;
            maxChange -= panelSize;
            minChange -= panelSize;

        }

    }

    /// <summary>
    /// On a tie, the second panel is returned.
    /// </summary>
    Transform getFarestPlane(float x)
    {
        if(Mathf.Abs(bgPanels[0].position.x - x) > Mathf.Abs(bgPanels[1].position.x - x))
        {
            return bgPanels[0];
        }
        else
        {
            return bgPanels[1];
        }
    }
}
