/*
 * While starIsHere is positive, shows the magnet object, scrolls the material texture vertically
 * and fades its tint alpha; otherwise it hides the object. starIsHere drops by 2 per second, so a
 * value of 1 lasts half a second.
 */
using UnityEngine;

public class MagnetLight : MonoBehaviour {

    public Material m;
	public Transform objectMagnet;

    public float starIsHere = 0;
    private const string mainTexture = "_MainTex";
    private Vector2 tOffset = Vector2.zero;
    public float speed = 8;
    private float time;
    public Color32 color = new Color32(26,24,0,255);


    void Update()
    {

        if (starIsHere > 0)
        {
			objectMagnet.gameObject.SetActive(true);
            m.SetTextureOffset(mainTexture, tOffset);
            // The modulo keeps the offset in [0, 1).
            tOffset.y = (tOffset.y + Time.deltaTime * speed) % 1.0f;
            // Alpha is (1 - c²)·255: starIsHere 1 gives 255, 0.5 gives about 191, and values near
            // 0 give about 0.
            float c = (1-starIsHere);
            byte b = (byte) Mathf.RoundToInt((1 - c * c) * 255);
            color.a = b;
            m.SetColor("_TintColor",color);
            starIsHere -= 2 * Time.deltaTime;
        }

        else
        {
			objectMagnet.gameObject.SetActive(false);
        }

    }

}
