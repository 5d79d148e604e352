/*
 * Fades the alpha of a Material, Image, CanvasGroup, Text or PosterGrid through one
 * IAlphaTweenTarget adapter per kind, so AlphaTween handles them all the same way. When an
 * AlphaTween is built, it reads the target's current alpha once and uses it as both the origin and
 * the start. It then stores the difference to the requested end value. Each Play call writes start
 * + delta × curve(percent), and Recover writes the origin back.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaterialAlphaTweenTarget : IAlphaTweenTarget
{
    /// <summary>
    /// Name of the float shader property that is read and written as the alpha, so the material's
    /// shader must declare it.
    /// </summary>
    const string AlphaProperty = "_trans";

    private Material material;

    public MaterialAlphaTweenTarget(Material material)
    {
        this.material = material;
    }

    public float GetAlpha()
    {
        return material.GetFloat(AlphaProperty);
    }

    public void SetAlpha(float value)
    {
        // Unity's overloaded null test is also true for a destroyed material, so a fade that
        // outlives its material logs a warning instead of throwing.
        if (material != null)
        {
            material.SetFloat(AlphaProperty, value); 
        }
        else
        {
            VRLogger.LogWarning("<HWTween>: SetAlpha fail,tartget material has been destroyed");
        }
    }
}

public class ImageAlphaTweenTarget : IAlphaTweenTarget
{
    private Image img;

    public ImageAlphaTweenTarget(Image img)
    {
        this.img = img;
    }

    public float GetAlpha()
    {
        return img.color.a;
    }

    public void SetAlpha(float value)
    {
        if (img != null)
        {
            // Color is a struct, so the whole colour is rebuilt with the current r, g and b, and
            // only the alpha is replaced.
            img.color = new Color(img.color.r, img.color.g, img.color.b, value); 
        }
        else
        {
            VRLogger.LogWarning("<HWTween>: SetAlpha fail,tartget img has been destroyed");
        }
    }
}

public class CanvasGroupAlphaTweenTarget : IAlphaTweenTarget
{
    private CanvasGroup canvasGroup;

    public CanvasGroupAlphaTweenTarget(CanvasGroup canvasGroup)
    {
        this.canvasGroup = canvasGroup;
    }

    public float GetAlpha()
    {
        return canvasGroup.alpha;
    }

    public void SetAlpha(float value)
    {
        if (canvasGroup != null)
        {
            canvasGroup.alpha = value; 
        }
        else
        {
            VRLogger.LogWarning("<HWTween>: SetAlpha fail,tartget canvasGroup has been destroyed");
        }
    }
}

public class PosterGridAlphaTweenTarget : IAlphaTweenTarget
{
    private PosterGrid posterGrid;

    public PosterGridAlphaTweenTarget(PosterGrid posterGrid)
    {
        this.posterGrid = posterGrid;
    }

    public float GetAlpha()
    {
        return posterGrid.TitleAlpha;
    }

    public void SetAlpha(float value)
    {
        // The value goes through PosterGrid's own setter rather than a Unity property, so what a
        // title alpha means is decided there.
        posterGrid.SetTitleAlpha(value);
    }
}

/// <summary>
/// 透明动画，但是 material 必须 使用类似shader：be0driverF.shader   funRun.shader
/// </summary>
public class AlphaTween : HWTween
{
    #region membber variable ================================

    /// <summary>
    /// Each constructor sets this to a new adapter before calling Init, which reads the alpha
    /// through it.
    /// </summary>
    private IAlphaTweenTarget target;

    /// <summary>
    /// Captured once in Init and written back by Recover, whatever the tween reached.
    /// </summary>
    private float originValue;
    private float startValue;
    private float endValue;
    /// <summary>
    /// End minus start, so with a current alpha of 0.2 and an end of 1 this is 0.8.
    /// </summary>
    private float deltaValue;

    #endregion

    #region constructor ================================

    public AlphaTween(Material material, float duration, float endValue):base(duration)
    {
        target = new MaterialAlphaTweenTarget(material);
        Init(endValue);
    }

    public AlphaTween(Image image, float duration, float endValue) : base(duration)
    {
        target = new ImageAlphaTweenTarget(image);
        Init(endValue);
    }
    
    public AlphaTween(CanvasGroup canvasGroup, float duration, float endValue) : base(duration)
    {
        target = new CanvasGroupAlphaTweenTarget(canvasGroup);
        Init(endValue);
    }

    public AlphaTween(Text text, float duration, float endValue) : base(duration)
    {
        target = new TextAlphaTweenTarget(text);
        Init(endValue);
    }
    
    public AlphaTween(PosterGrid posterGrid, float duration, float endValue) : base(duration)
    {
        target = new PosterGridAlphaTweenTarget(posterGrid);
        Init(endValue);
    }
    
    #endregion
    
    private void Init(float endValue)
    {
        if (target == null)
        {
            Stop();
            return;
        }
        
        tweenType = TweenType.Alpha;
        this.endValue = endValue;

        // The start is the alpha the target has now, not a value from the caller, so a fade
        // created halfway through another one continues from the current alpha.
        originValue = target.GetAlpha();
        startValue = originValue;
        deltaValue = endValue - startValue;
    }
    
    public float GetStartValue()
    {
        return startValue;
    }

    public float GetDeltaValue()
    {
        return deltaValue;
    }
    
    public void Update(float alpha)
    {
        if (target == null)
        {
            Stop();
            return;
        }
        target.SetAlpha(alpha);
    }

    public override void Recover()
    {
        Update(originValue);
    }

    public override void Play()
    {
        // With start 0.2, delta 0.8 and percent 0.5, the written alpha is 0.2 + 0.8 × curve(0.5).
        // The curve type decides how fast the value moves through time.
        float value = GetStartValue() + GetDeltaValue() * AnimCurve.Instance.GetCurveValueAtTime(GetAnimCurvesType(), GetTweenPercent());
        Update(value);
    }
}
