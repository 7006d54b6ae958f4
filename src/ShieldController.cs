/*
 * Follows POWERUP.shieldIsActive every frame, showing the shield and scrolling its texture offset
 * by 0.5 per second (wrapping at 2), or hiding it.
 */
using UnityEngine;

public class ShieldController : MonoBehaviour {

    public GameObject shieldObj;
    public Material shieldMaterial;

    private Vector2 offset;
    private const string mainTexture = "_MainTex";

    void Update()
    {
        if (POWERUP.shieldIsActive)
        {
            shieldObj.SetActive(true);
            shieldMaterial.SetTextureOffset(mainTexture, offset);
            offset.y = (offset.y + Time.deltaTime * 0.5f) % 2.0f;
        }

        else
        {
            shieldObj.SetActive(false);
        }
    }


}
