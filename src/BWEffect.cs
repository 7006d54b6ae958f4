/*
 * Copies the rendered camera image unchanged to the destination, in edit mode as well as play
 * mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BWEffect : MonoBehaviour
{

    [Range(0.0f, 1.0f)]
    public float intensity;
    public int divider;
    public Material material;
    public Texture texture;

    void Awake()
    {

    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination);
    }

}
