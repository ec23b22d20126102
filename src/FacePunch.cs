using UnityEngine;
using DG.Tweening;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Drives the screen effects for hit feedback and fades to black. Each use flag decides whether its
/// effect is touched at all.
/// </summary>
public class FacePunch : MonoBehaviour
{
    public BlurOptimized blur;
    public BloomOptimized bloom;
    public DistortionEffect distortion;
    public VignetteAndChromaticAberration vignette;

    /// <summary>
    /// Baseline bloom values that ResetBloom tweens back to. They are only captured when useBloom
    /// is true.
    /// </summary>
    float _bloomIntensity;
    float _bloomThreshold;

    public ScreenOverlay overlay;

    [SerializeField]
    private Shader BlendModesOverlay;

    [SerializeField]
    private Shader BlurEffectConeTap;

    //enable/disable toggles to improve performance selectively.
    public bool useOverlay = true;

    public bool useBloom = true;
    public bool useBlur = true;
    public bool useDistortion = true; //most intense effect on low end machines, used for blackbox scene.
    public bool useVignette = true; //most intense effect on low end machines.


    void Start()
    {
        // On this device the flags are forced here, so inspector values for them have no effect.
        if (Config.deviceName == Config.Devicenames.RIFT_CV1)
        {
            useOverlay = true;  //turn this off to improve performance, user will still see visual feedback for being hit.
            useBloom = false; //turn this off to to improve performance. The most classy look, try to keep it in at all times, especially for higher end build.
            useBlur = true; //not having this makes hitting obstacles nearly invisible !
            useDistortion = false; //off by default.
            useVignette = false; //turn this off to improve performance! Also, it looks like a black hole :)
        }



        // Every black box state switch runs a fade to black, then a fade back, and optionally a
        // distortion.
        LevelController.instance.OnSwitchBlackBoxState += OnSwitchToBlackBox;


        //set some default values.
        if (useBloom)
        {
            bloom.enabled = true;
            // Read before any tween changes them, so these are the values ResetBloom restores.
            _bloomIntensity = bloom.intensity;
            _bloomThreshold = bloom.threshold;
        }
        else
        {
            bloom.enabled = false;
        }

        if (useOverlay)
        {
            overlay.overlayShader = BlendModesOverlay; //load the correct shader
            // The overlay starts invisible and disabled. HitEffect and FadeToBlack enable it when
            // needed.
            overlay.intensity = 0;
            overlay.blendMode = UnityStandardAssets.ImageEffects.ScreenOverlay.OverlayBlendMode.AlphaBlend; //whatever you do, don't set blend mode to 0.
            overlay.enabled = false; //by default, it's off.

        }
        else
        {
            overlay.enabled = false;
        }

        if (useBlur)
        {
           
            blur.blurShader = BlurEffectConeTap;
            blur.blurSize = 3;
            blur.blurIterations = 2;
            blur.enabled = false;
        }
        else
        {
            blur.enabled = false;
        }

        // The vignette always starts off, whatever useVignette says. Only HitEffect turns it on.
        vignette.enabled = false;
    }

    //restore default values for bloom
    public void ResetBloom(float duration = 0.0f)
    {
        if (!useBloom) return;

        // Any running bloom tweens are killed by id first, so two tweens never write the same
        // field. A duration of 0 jumps straight to the stored values.
        DOTween.Kill("bloomIntensity");
        DOTween.Kill("bloomThreshold");
        DOTween.To(() => bloom.intensity, x => bloom.intensity = x, _bloomIntensity, duration).SetEase(Ease.Linear).SetId("bloomIntensity");
        DOTween.To(() => bloom.threshold, x => bloom.threshold = x, _bloomThreshold, duration).SetEase(Ease.Linear).SetId("bloomThreshold");
    }

    public void TweenBloom(float intensity, float threshold, float duration)
    {
        if (!useBloom) return;

        Debug.Log("tweening bloom to :" + intensity);

        // Same kill-then-start pattern as ResetBloom, so the newest call wins.
        DOTween.Kill("bloomIntensity");
        DOTween.Kill("bloomThreshold");
        DOTween.To(() => bloom.intensity, x => bloom.intensity = x, intensity, duration).SetEase(Ease.Linear).SetId("bloomIntensity");
        DOTween.To(() => bloom.threshold, x => bloom.threshold = x, threshold, duration).SetEase(Ease.Linear).SetId("bloomThreshold");

    }

    void OnSwitchToBlackBox()
    {
        FadeToBlack();

        // The fade to black runs for 0.5 s, and the fade back starts at 1.5 s and lasts 1.5 s. The
        // screen is clear again at about 3 s.
        DOVirtual.DelayedCall(1.5f, () =>
        {
            FadeToScreen(1.5f);
        });


        if (useDistortion) { distortion.DoDistort(0.5f, 1.5f); }
    }

    public void HitEffect(float power = 1)
    {
        if (useOverlay)
        {
            overlay.enabled = true;
            // A fixed tint. Reset puts it back to 0.
            overlay.intensity = 0.2f;
        }

        

        if (useBlur) { blur.enabled = true; }
        if (useVignette) { vignette.enabled = true; }
    }

    public void Reset()
    {
        if (useOverlay)
        {
            overlay.intensity = 0;
            overlay.enabled = false;
        }

        if (useBlur)
        {
            blur.enabled = false;
            // Restores the blur size set in Start.
            blur.blurSize = 3;
        }

        if (useVignette) { vignette.enabled = false; }
    }

    public void FadeToBlack(float duration = 0.5f)
    {
        if (!useOverlay) return;

        overlay.enabled = true;
        // Cancels a running FadeToScreen tween so it cannot pull the intensity back down.
        DOTween.Kill("fade");
        DOTween.To(() => overlay.intensity, x => overlay.intensity = x, 1, duration).SetEase(Ease.OutExpo).SetId("fade");
    }

    void FadeToScreen(float duration = 0.5f)
    {
        if (!useOverlay) return;

        overlay.enabled = true;
        DOTween.Kill("fade"); //kill any previous tweens.
        DOTween.To(() => overlay.intensity, x => overlay.intensity = x, 0, duration).SetEase(Ease.OutExpo).SetId("fade");
        // Disables the overlay once the fade reaches 0, so the effect stops rendering while
        // invisible.
        DOVirtual.DelayedCall(duration, () => { overlay.enabled = false; });
    }
}
