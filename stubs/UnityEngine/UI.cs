// Part of the stand-in for the Unity engine: the UI (UnityEngine.UI) and UnityEngine.Events.
// State only, nothing is drawn: graphics with colour and raycast flag, Text with a plain,
// deterministic text measure (a character is half the font size wide when ASCII, the font size
// otherwise; lines are the font size high), Image, RawImage, Slider and Scrollbar values (the
// scrollbar's with its change event, the slider's following the pointer), ScrollRect,
// CanvasGroup, Canvas and RectTransformUtility.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => m_Listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_Listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        public void Clear()
        {
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        private static Material s_DefaultMaterial;
        private Material m_Material;

        protected bool useLegacyMeshGeneration { get; set; } = true;

        public virtual Color color { get; set; } = Color.white;

        public virtual bool raycastTarget { get; set; } = true;

        /// <summary>The material set on this graphic, else the shared default UI material.</summary>
        public virtual Material material
        {
            get => m_Material ?? s_DefaultMaterial ?? (s_DefaultMaterial = new Material(Shader.Find("UI/Default")));
            set => m_Material = value;
        }

        public RectTransform rectTransform => transform as RectTransform;

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        private static Font s_DefaultFont;
        private string m_Text = "";
        private Font m_Font;

        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }

        public int fontSize { get; set; } = 14;

        /// <summary>Arial unless set, as in a Text made in the editor.</summary>
        public Font font { get => m_Font ?? s_DefaultFont ?? (s_DefaultFont = new Font("Arial")); set => m_Font = value; }

        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;

        /// <summary>The width of the longest line.</summary>
        public virtual float preferredWidth
        {
            get
            {
                float max = 0f;
                foreach (string line in m_Text.Split('\n'))
                {
                    max = Math.Max(max, LineWidth(line));
                }
                return max;
            }
        }

        /// <summary>Lines times the font size, lines wrapping at the rect's width.</summary>
        public virtual float preferredHeight
        {
            get
            {
                float width = rectTransform != null ? rectTransform.rect.width : 0f;
                int lines = 0;
                foreach (string line in m_Text.Split('\n'))
                {
                    float w = LineWidth(line);
                    lines += width > 0f && w > width ? (int)Math.Ceiling(w / width) : 1;
                }
                return lines * fontSize;
            }
        }

        private float LineWidth(string line)
        {
            float w = 0f;
            foreach (char ch in line)
            {
                w += Font.CharWidth(ch, fontSize);
            }
            return w;
        }
    }

    public class Image : MaskableGraphic
    {
        private float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    /// <summary>A value between 0 and 1; setting a new value sends onValueChanged.</summary>
    public class Scrollbar : MonoBehaviour
    {
        private float m_Value;

        [field: NonSerialized]
        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp01(value);
                if (v == m_Value)
                {
                    return;
                }
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    /// <summary>
    /// A value between 0 and 1 (the default range, the only one the code uses), left to right. On
    /// pointer down and on drag it moves to the pointer's place along its rect (its own rect
    /// stands for the handle and fill area, which are not modelled).
    /// </summary>
    public class Slider : MonoBehaviour, IPointerDownHandler, IDragHandler
    {
        private float m_Value;

        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }

        public void OnPointerDown(PointerEventData eventData) => UpdateDrag(eventData);

        public void OnDrag(PointerEventData eventData) => UpdateDrag(eventData);

        private void UpdateDrag(PointerEventData eventData)
        {
            RectTransform clickRect = transform as RectTransform;
            if (clickRect == null || clickRect.rect.width <= 0f)
            {
                return;
            }
            RectTransformUtility.ScreenPointToLocalPointInRectangle(clickRect, eventData.position, eventData.enterEventCamera, out Vector2 localCursor);
            value = (localCursor.x - clickRect.rect.x) / clickRect.rect.width;
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public Scrollbar verticalScrollbar { get; set; }
    }
}

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>No camera here: the screen point is taken as a world point (x, y, 0).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 local = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            localPoint = new Vector2(local.x, local.y);
            return true;
        }
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;

        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }

        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}
