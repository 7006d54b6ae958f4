/*
 * Renders the camera image at half resolution with bilinear filtering and scales it back up, so
 * 1920x1080 passes through 960x540, giving a softened, lower-detail look.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class PostProcess : MonoBehaviour {
    void Start () {
    }

    void Update () {
    }

    public void OnRenderImage(RenderTexture src, RenderTexture dest) {
        int scale = 2;
        int width = src.width / scale;
        int height = src.height / scale;
        RenderTexture temp = RenderTexture.GetTemporary(width, height, 0, src.format);

        temp.filterMode = FilterMode.Bilinear;
        Graphics.Blit(src, temp);
        Graphics.Blit(temp, dest);
        RenderTexture.ReleaseTemporary(temp);
    }
}
