// Stands in for UnityEngine.UI's Graphic, Image, RawImage and Text: what they show, kept for the screen print and the pointer.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;

        // Screen rule: a Graphic covers the rect centred at the screen centre plus its anchoredPosition, sized by its sizeDelta (no size, nothing).
        internal bool Covers(Vector2 p)
        {
            var rt = rectTransform;
            if (rt == null) return false;
            Vector2 c = rt.anchoredPosition, s = rt.sizeDelta;
            float dx = p.x - (Screen.width / 2f + c.x), dy = p.y - (Screen.height / 2f + c.y);
            return s.x > 0 && s.y > 0 && Mathf.Abs(dx) <= s.x / 2 && Mathf.Abs(dy) <= s.y / 2;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }
}
