/*
 * Base hover component whose enter and exit hooks start no tween and return null; subclasses
 * override them to animate the poster.
 */
using UnityEngine;
using UnityEngine.UI;

public class PosterHoverTween : MonoBehaviour
{

    public virtual HWTween OnHoverEnter(Transform poster)
    {
        return null;
    }

    public virtual HWTween OnHoverExit(Transform poster)
    {
        return null;
    }
}
