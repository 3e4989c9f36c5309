// Stand-in for Standard Assets' UnityStandardAssets.ImageEffects: components that hold their settings; nothing is drawn.
namespace UnityStandardAssets.ImageEffects
{
    /// <summary>
    /// Empty here, unlike Standard Assets, whose effects render through OnRenderImage; none of
    /// these components draws anything.
    /// </summary>
    public class PostEffectsBase : UnityEngine.MonoBehaviour { }
    public class ImageEffectBase : UnityEngine.MonoBehaviour { }

    public class BloomAndFlares : PostEffectsBase { public float bloomThreshold = 0.5f; }
    public class Blur : UnityEngine.MonoBehaviour { public int iterations = 3; }
    public class Fisheye : PostEffectsBase { public float strengthX = 0.05f; }
    public class Grayscale : ImageEffectBase { }
    public class MotionBlur : ImageEffectBase { public float blurAmount = 0.8f; }
    public class NoiseAndScratches : UnityEngine.MonoBehaviour
    {
        public float grainIntensityMin = 0.1f;
        public float grainIntensityMax = 0.2f;
        public float scratchIntensityMin = 0.05f;
        public float scratchIntensityMax = 0.25f;
    }
    public class SepiaTone : ImageEffectBase { }
    public class Tonemapping : PostEffectsBase { public float exposureAdjustment = 1.5f; }
    public class Twirl : ImageEffectBase
    {
        public UnityEngine.Vector2 radius = new UnityEngine.Vector2(0.3f, 0.3f);
        public float angle = 50;
    }
    public class VignetteAndChromaticAberration : PostEffectsBase { public float intensity = 0.036f; }
}
