/*
 * Builds a 30 by 20 grid of wall copies around the main camera's ground position, tints each one
 * by the point lights near it, and keeps the grid bobbing until hideAnimation is called. After
 * that the walls spin, shrink and are destroyed, and the canvas is hidden. A static flag limits
 * this to the first Start in the process, and later instances hide the canvas at once. The hide
 * coroutine is started only by the update coroutine, once its loop ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FunnyMenu : MonoBehaviour {
    /// <summary>
    /// Static, so it keeps its value across scene loads.
    /// </summary>
    static bool funnyMenuShowed = false;
    public GameObject oneWall;
    public Canvas thisCanvas;
    GameObject[,] objects;

    const int w = 30;
    const int h = 20;

    bool updating = false;
	// Use this for initialization
	void Start () {
        if(funnyMenuShowed)
        {
            thisCanvas.gameObject.SetActive(false);
            return;
        }

        Light[] mainLights = FindObjectsOfType<Light>();

        // The offsets i-15 and j-10 place cells from -15 to 14 on x and from -10 to 9 on z around
        // the camera, with y dropped.
        objects = new GameObject[w, h];
        Vector3 position = Camera.main.transform.position;
        position.y = 0;
         for (int j = 0; j < h; j++)
         {
             for (int i = 0; i < w; i++)
             {
                 objects[i, j] = Instantiate(oneWall, new Vector3(i - 15, 4, j - 10)+ position, Quaternion.identity);
                 objects[i, j].transform.localScale = new Vector3(0.5f,0.5f,0.5f);
                 Color pixelColor = Color.black;
                 foreach (Light one in mainLights)
                 {
                    if (one.type != LightType.Point) continue; //skip directional lights

                    Vector2 lightPosition = new Vector2(one.transform.position.x, one.transform.position.z);
                    // This is the XZ distance divided by the light's range, capped at 1. Cosine
                    // falloff maps 0 to 1, half the range to 0.5, and the full range to 0. Several
                    // lights add up, and the sum can exceed 1.
                    float distance = Mathf.Min(Vector2.Distance(new Vector2(i - 15 + position.x, j - 10 + position.z), lightPosition) / one.range, 1f);
                    float val = (Mathf.Cos(Mathf.PI * distance) + 1) / 2;
                    pixelColor.r += one.color.r * val;
                    pixelColor.g += one.color.g * val;
                    pixelColor.b += one.color.b * val;

                 }
                 // Checkerboard: cells where i+j is even are darkened by 10%.
                 if ( (i+j) %2 ==0)
                 {
                     pixelColor.r *= 0.9f;
                     pixelColor.g *= 0.9f;
                     pixelColor.b *= 0.9f;
                 }


                 // Mesh.colors must have one entry per vertex of the child mesh, so this assumes
                 // the mesh has twelve vertices.
                 Color[] color = { pixelColor, pixelColor, pixelColor, pixelColor, pixelColor, pixelColor, pixelColor, pixelColor, pixelColor, pixelColor, pixelColor, pixelColor };
                 objects[i, j].transform.GetChild(0).GetComponent<MeshFilter>().mesh.colors = color;
            }
         }
        updating = true;
        funnyMenuShowed = true;
        StartCoroutine(updateCorutine());
        
	}	

    public void hideAnimation()
    {
        Debug.Log("UPDATING = false");
        // This only clears the flag. The running update coroutine sees it after its current pass
        // and then starts the hide.
        updating = false;
    }
   

    IEnumerator hideCorutine()
    {
        float t = 0;
        while (t < 1)
        {
            for (int j = 0; j < h; j++)
            {
                for (int i = 0; i < w; i++)
                {
                    Vector3 v1 = objects[i, j].transform.position;
                    // The same wave as in updateCorutine, so the motion carries on. It moves 60
                    // degrees per second with a phase offset of i*j degrees and swings 0.5 around
                    // height 4.
                    v1.y = 4 + Mathf.Sin(((Time.time * 60 + (i * j)) * Mathf.Deg2Rad)) / 2;
                    objects[i, j].transform.position = v1;
                    objects[i, j].transform.rotation = Quaternion.Euler(0, t * 180, 0);
                    // The lerp factor t*(1+i/w) makes higher columns shrink sooner. For example,
                    // at i=15 and t≈0.67 the factor reaches 1, while column 0 reaches it only at
                    // t=1. Lerp clamps values above 1.
                    objects[i, j].transform.localScale = Vector3.Lerp(Vector3.one / 2, Vector3.zero, t + t * (i / (float)w));
                }
            }
            yield return null;
            // The loop runs for about one second of frame time.
            t = t + Time.deltaTime;
        }
        for (int j = 0; j < h; j++)
        {
            for (int i = 0; i < w; i++)
            {
                Destroy(objects[i, j]);
            }
        }
        thisCanvas.gameObject.SetActive(false);
    }

    IEnumerator updateCorutine()
    {
        
        // Do-while ensures at least one frame of motion even if hideAnimation was already called.
        do
        {
            for (int j = 0; j < h; j++)
            {
                for (int i = 0; i < w; i++)
                {
                    Vector3 v1 = objects[i,j].transform.position;
                    v1.y = 4 + Mathf.Sin(((Time.time * 60 + (i * j)) * Mathf.Deg2Rad)) / 2;
                    objects[i,j].transform.position = v1;
                }
            }
            yield return null;

        } while (updating);

        StartCoroutine(hideCorutine());

    }


}
