// Stand-in for the game engine's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems)
// and for the UI extension library's HorizontalScrollSnap (UnityEngine.UI.Extensions): the
// components keep what the game sets; the host presses buttons and moves the pointer.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>
        /// UI positions are screen pixels: the rectangle is sizeDelta, scaled, about the object's
        /// position.
        /// </summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3 centre = rect.position;
            Vector3 scale = rect.lossyScale;
            float halfWidth = rect.sizeDelta.x * System.Math.Abs(scale.x) / 2;
            float halfHeight = rect.sizeDelta.y * System.Math.Abs(scale.y) / 2;
            // cam is ignored and the pivot is taken as the centre, while Unity uses the
            // rectangle's pivot and, for canvases drawn by a camera, that camera.
            return System.Math.Abs(screenPoint.x - centre.x) <= halfWidth && System.Math.Abs(screenPoint.y - centre.y) <= halfHeight;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        /// <summary>
        /// A copied object gets its own event, holding the listeners set so far.
        /// </summary>
        internal UnityEventBase Copy()
        {
            // Listeners added at run time are copied too, unlike Unity, where a cloned object
            // keeps only the persistent listeners set in the editor.
            UnityEventBase copy = (UnityEventBase)MemberwiseClone();
            copy.CopyListeners();
            return copy;
        }

        internal abstract void CopyListeners();
    }

    public class UnityEvent : UnityEventBase
    {
        private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList())
                call();
        }

        internal override void CopyListeners() { listeners = listeners.ToList(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToList())
                call(arg0);
        }

        internal override void CopyListeners() { listeners = listeners.ToList(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = "";
        public FontStyle fontStyle;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        public bool preserveAspect;
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : Events.UnityEvent
        {
        }
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class GridLayoutGroup : Behaviour
    {
    }
}

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : Behaviour
    {
        public int _currentPage;
        public SelectionPageChangedEvent OnSelectionPageChangedEvent = new SelectionPageChangedEvent();

        public void GoToScreen(int screenIndex)
        {
            _currentPage = screenIndex;
            OnSelectionPageChangedEvent.Invoke(screenIndex);
        }

        public class SelectionPageChangedEvent : Events.UnityEvent<int>
        {
        }
    }
}
