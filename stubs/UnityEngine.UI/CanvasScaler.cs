// Stands in for UnityEngine.UI.CanvasScaler: the reference resolution and width/height match the game reads to scale its UI.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public float matchWidthOrHeight { get; set; }
    }
}
