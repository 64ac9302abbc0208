/*
 * Fades the alpha of a renderer's material tint in, holds it, then fades it out, timed from when
 * the component starts. Start sets the alpha to full and Update overwrites it each frame with the
 * current phase's value. Once fade-out ends, Update stops changing the tint and the last alpha
 * stays.
 */
using UnityEngine;

[System.Serializable]
public partial class SM_trailFade : MonoBehaviour
{
    public float fadeInTime, stayTime, fadeOutTime;
    public Renderer thisTrail;
    public float timeElapsed, timeElapsedLast, percent;

    public SM_trailFade()
    {
        fadeInTime = 0.1f;
        stayTime = 1;
        fadeOutTime = 0.7f;
    }

    public virtual void Start()
    {
        thisTrail.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 1));
        // Clamping fadeInTime to at least 0.01 prevents division by zero when percent is computed.
        if (fadeInTime < 0.01f)
            fadeInTime = 0.01f;
        percent = timeElapsed / fadeInTime;
    }

    public virtual void Update()
    {
        timeElapsed += Time.deltaTime;
        if (timeElapsed <= fadeInTime)
        {
            percent = timeElapsed / fadeInTime;
            thisTrail.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, percent));
        }

        if (timeElapsed > fadeInTime && timeElapsed < fadeInTime + stayTime)
        {
            thisTrail.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 1));
        }

        if (timeElapsed >= fadeInTime + stayTime && timeElapsed < fadeInTime + stayTime + fadeOutTime)
        {
            // A separate counter makes fade-out start at alpha 1; with fadeOutTime 0.7, alpha is
            // 0.5 after 0.35 seconds of fade-out.
            timeElapsedLast += Time.deltaTime;
            percent = 1 - timeElapsedLast / fadeOutTime;
            thisTrail.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, percent));
        }
    }

    public virtual void Main()
    {
    }
}
