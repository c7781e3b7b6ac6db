/*
 * Shows the frame rate and the quality level name in a UI text, colored by speed, and turns screen
 * image effects off either through per-effect flags or through the active quality level.
 * FixedUpdate copies the rate from the FramerateCounter singleton into fps. Each Update then finds
 * any missing effect components, applies the disable flags, applies the quality thresholds and
 * redraws the text. The flags run before the quality checks, and those checks only act on effects
 * that are already active and enabled, so a flagged effect stays off at any quality level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using net.krej.FPSCounter;
using net.krej.Singleton;

public class ShowFPS : MonoBehaviour
{
    public float fps;
    public Text fpsText;
    public FramerateCounter fpsCounter;
    public bool disableSSAO;
    public bool disableCCC;
    public bool disableAA;
    public bool disableVACA;
    public bool disablessaobscurance;
    public ColorCorrectionCurves ccc;
    public Antialiasing aa;
    public VignetteAndChromaticAberration vaca;
    public ScreenSpaceAmbientOcclusion ssao;
    public ScreenSpaceAmbientObscurance ssaobscurance;
    // Use this for initialization
    void Start()
    {
        
    }

    private void FixedUpdate()
    {
        // The rate is sampled on the fixed timestep, and Update shows the latest sample.
        fps = FramerateCounter.Instance.currentFrameRate;
    }

    // Update is called once per frame
    void Update()
    {
        // Unity's overloaded bool test is true for unassigned or destroyed references, so the
        // scene search repeats every frame until an effect of that type is found.
        if (!ccc)
        {
            ccc = FindObjectOfType<ColorCorrectionCurves>();
        }
        if (!aa)
        {
            aa = FindObjectOfType<Antialiasing>();
        }
        if (!vaca)
        {
            vaca = FindObjectOfType<VignetteAndChromaticAberration>();
        }
        if (!ssao)
        {
            ssao = FindObjectOfType<ScreenSpaceAmbientOcclusion>();
        }
        if (!ssaobscurance)
        {
            ssaobscurance = FindObjectOfType<ScreenSpaceAmbientObscurance>();
        }
        // These checks run every frame, so a flagged effect that is re-enabled elsewhere is
        // switched off again on the next Update.
        if (disableCCC && ccc && ccc.enabled)
        {
            ccc.enabled = false;
        }
        if (disableAA && aa && aa.enabled)
        {
            aa.enabled = false;
        }
        if (disableSSAO && ssao && ssao.enabled)
        {
            ssao.enabled = false;
        }
        if (disableVACA && vaca && vaca.enabled)
        {
            vaca.enabled = false;
        }
        if (disablessaobscurance && ssaobscurance && ssaobscurance.enabled)
        {
            ssaobscurance.enabled = false;
        }
        // Color curves and vignette need a level above 2, antialiasing and SSAO above 3, and
        // obscurance above 4. At or below its threshold, an active and enabled effect is turned
        // off. For example, at level 3 the curves stay as they are while antialiasing is disabled.
        if (ccc)
        {
            if (QualitySettings.GetQualityLevel() > 2)
            {
                if (ccc.isActiveAndEnabled)
                {
                    ccc.enabled = true;
                }
            }
            else
            {
                if (ccc.isActiveAndEnabled)
                {
                    ccc.enabled = false;
                }
            }
        }
        
        if (aa)
        {
            if (QualitySettings.GetQualityLevel() > 3)
            {
                if (aa.isActiveAndEnabled)
                {
                    aa.enabled = true;
                }
            }
            else
            {
                if (aa.isActiveAndEnabled)
                {
                    aa.enabled = false;
                }
            }
        }
        

        

        if (ssao)
        {
            if (QualitySettings.GetQualityLevel() > 3)
            {
                if (ssao.isActiveAndEnabled)
                {
                    ssao.enabled = true;
                }
            }
            else
            {
                if (ssao.isActiveAndEnabled)
                {
                    ssao.enabled = false;
                }
            }
        }

        if (vaca)
        {
            if (QualitySettings.GetQualityLevel() > 2)
            {
                if (vaca.isActiveAndEnabled)
                {
                    vaca.enabled = true;
                }
            }
            else
            {
                if (vaca.isActiveAndEnabled)
                {
                    vaca.enabled = false;
                }
            }
        }

        if (ssaobscurance)
        {
            if (QualitySettings.GetQualityLevel() > 4)
            {
                if (ssaobscurance.isActiveAndEnabled)
                {
                    ssaobscurance.enabled = true;
                }
            }
            else
            {
                if (ssaobscurance.isActiveAndEnabled)
                {
                    ssaobscurance.enabled = false;
                }
            }
        }

        if (fpsText)
        {
            // Bands: below 20 is red, 20 up to but not including 30 is yellow, and 30 or more is
            // green.
            if (fps < 20)
            {
                fpsText.color = Color.red;
            }
            else if (fps >= 20 && fps < 30)
            {
                fpsText.color = Color.yellow;
            }
            else if (fps >= 30)
            {
                fpsText.color = Color.green;
            }
            // The rate is rounded to a whole number and put before the quality name, so 45.6 at
            // the level named "High" shows as "46FPS (High)".
            fpsText.text = string.Format("{1}FPS ({0})", QualitySettings.names[QualitySettings.GetQualityLevel()], fps.ToString("n0"));
        }
        
    }
}
