// Stand-in helper (no Unity counterpart): presses and releases the pointer on a UI object, as a finger would.
using System;
using System.Linq;
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public static class PointerInput
    {
        // Down, up and click each go to the handlers on go or, failing that, on its nearest parent that has one.
        public static void Click(GameObject go)
        {
            var e = new PointerEventData(EventSystem.current) { pointerPress = go, button = InputButton.Left };
            if (go.transform is RectTransform rt)
                e.position = new Vector2(Screen.width / 2f + rt.anchoredPosition.x, Screen.height / 2f + rt.anchoredPosition.y);
            Send<IPointerDownHandler>(go, h => h.OnPointerDown(e));
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(e));
            Send<IPointerClickHandler>(go, h => h.OnPointerClick(e));
        }

        static void Send<T>(GameObject go, Action<T> call) where T : class
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                var hs = t.GetComponents<MonoBehaviour>().Where(b => b is T && b.enabled && b.gameObject.activeInHierarchy).ToList();
                if (hs.Count == 0) continue;
                foreach (var h in hs)
                    try { call(h as T); } catch (Exception ex) { Debug.LogException(ex); }
                return;
            }
        }
    }
}
