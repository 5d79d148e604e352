/*
 * Adapts a UI Text component to the alpha tween interface, reading and writing only the alpha
 * channel of its colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextAlphaTweenTarget : IAlphaTweenTarget
{
    private Text text;

    public TextAlphaTweenTarget(Text text)
    {
        this.text = text;
    }

    public float GetAlpha()
    {
        return text.color.a;
    }

    public void SetAlpha(float value)
    {
        // Unity's overloaded equality makes a destroyed Text compare equal to null, so this also
        // catches components destroyed mid-tween.
        if (text != null)
        {
            // Red, green and blue are copied unchanged from the text colour.
            text.color = new Color(text.color.r, text.color.g, text.color.b, value);
        }
        else
        {
            VRLogger.LogWarning("<HWTween>: SetAlpha fail,tartget text has been destroyed", null);
        }
    }
}
