// Stand-in for the Unity engine's UI, events and pointer events: only what src/ calls, written from
// those calls. Nothing is drawn; the host's Engine.Click sends the pointer events.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T arg);

    /// <summary>Listeners run in the order added.</summary>
    public class UnityEvent
    {
        UnityAction listeners;
        public void AddListener(UnityAction call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }

    public class UnityEvent<T>
    {
        UnityAction<T> listeners;
        public void AddListener(UnityAction<T> call) => listeners += call;
        public void Invoke(T arg) => listeners?.Invoke(arg);
    }
}

namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class PointerEventData
    {
        public RaycastResult pointerCurrentRaycast;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        float fill = 1;
        public Sprite sprite;
        public float fillAmount
        {
            get => fill;
            set => fill = Math.Clamp(value, 0, 1);
        }
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        /// <summary>
        /// The first Image on the same object; Unity's Selectable.image is the target graphic,
        /// which can be on another object.
        /// </summary>
        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEvent onClick = new();

        public void OnPointerClick(PointerEventData eventData)
        {
            // Only interactable is checked; Unity's Button also needs the left button and an
            // active, enabled component.
            if (interactable)
                onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public bool isOn;
        public UnityEvent<bool> onValueChanged = new();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!interactable)
                return;
            isOn = !isOn;
            onValueChanged.Invoke(isOn);
        }
    }

    public class Slider : Selectable
    {
        float current;
        public float minValue, maxValue = 1;
        public UnityEvent<float> onValueChanged = new();

        /// <summary>Kept within minValue..maxValue; onValueChanged fires when it changes.</summary>
        public float value
        {
            get => current;
            set
            {
                float old = current;
                current = Math.Clamp(value, minValue, maxValue);
                if (current != old)
                    onValueChanged.Invoke(current);
            }
        }
    }

    public class Dropdown : Selectable
    {
        int current;
        public UnityEvent<int> onValueChanged = new();

        public int value
        {
            get => current;
            set
            {
                int old = current;
                // Any index is stored; Unity's Dropdown clamps it to its option list.
                current = value;
                if (current != old)
                    onValueChanged.Invoke(current);
            }
        }
    }
}
