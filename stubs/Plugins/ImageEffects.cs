// Stand-in for Unity's standard assets image effects (UnityStandardAssets.ImageEffects): camera effects reduced to their settings.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
        public float blurSize = 1f;
        public int blurIterations = 2;
        public Shader blurShader;
    }

    public class BloomOptimized : MonoBehaviour
    {
        public float threshold = 0.25f;
        public float intensity = 0.75f;
    }

    public class VignetteAndChromaticAberration : MonoBehaviour
    {
    }

    public class ScreenOverlay : MonoBehaviour
    {
        public enum OverlayBlendMode { Additive, ScreenBlend, Multiply, Overlay, AlphaBlend }

        public OverlayBlendMode blendMode = OverlayBlendMode.Overlay;
        public float intensity = 1f;
        public Shader overlayShader;
    }
}
