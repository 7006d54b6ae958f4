/*
 * Renders the attached camera into a smaller offscreen texture and, after each camera render, runs
 * pass 0 of the assigned material over it into a second texture. Awake sizes and creates the input
 * texture, points the camera at it, publishes it as a global shader texture and sets the
 * material's parameters once. OnPostRender then blits every frame, and OnDestroy releases the
 * input texture.
 */
using UnityEngine;

namespace Assets.Scripts.Effects
{
    public class PostProcessEffect : MonoBehaviour
    {
        public Material postProcessEffect;
        public Color luminence;
        public Texture lightTexture;
        public float renderTextureScale = 1f;
        public float noiseFactor = 0.005f;

        private RenderTexture renderTextureIn;
        public RenderTexture renderTextureOut;
        private Camera myCamera;

        void Awake()
        {
            //optimum size = 256
            //get size

            float resizeFactor = 1f / 4f;
            // The target is a quarter of the screen height, but never less than 256 pixels tall;
            // e.g. a 1280x720 screen gives 180 rows, so the factor becomes 256/720 ≈ 0.356 and the
            // texture is 455x256.
            if (Screen.height * resizeFactor < 256)
            {
                resizeFactor = 256f / Screen.height;
            }

            int renderWidth = Mathf.RoundToInt(Screen.width * resizeFactor);
            int renderHeight = Mathf.RoundToInt(Screen.height * resizeFactor);


            myCamera = GetComponent<Camera>();
            renderTextureIn = new RenderTexture(renderWidth, renderHeight, 0, RenderTextureFormat.ARGB32);

            myCamera.targetTexture = renderTextureIn;

            Shader.SetGlobalTexture("_ScreenTexture", renderTextureIn);
            // Only the green channel of the colour is used, copied into all four components.
            postProcessEffect.SetVector("lum", new Vector4(luminence.g, luminence.g, luminence.g, luminence.g));
            postProcessEffect.SetFloat("noiseFactor", noiseFactor);
            postProcessEffect.SetTexture("_LightTexture", lightTexture);



        }
        void OnDestroy()
        {
            renderTextureIn.Release();
        }

        // Postprocess the image
        void OnPostRender()
        {
            Graphics.Blit(renderTextureIn, renderTextureOut, postProcessEffect, 0);
        }
    }
}
