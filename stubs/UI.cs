// Stand-in for Unity's UI package and events (UnityEngine.UI, UnityEngine.Events): the state of
// images, buttons and sliders, and their callbacks. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new();
        public void AddListener(UnityAction call) => _listeners.Add(call);
        public void Invoke() => _listeners.ToArray().ToList().ForEach(listener => listener());
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> _listeners = new();
        public void AddListener(UnityAction<T0> call) => _listeners.Add(call);
        public void Invoke(T0 arg0) => _listeners.ToArray().ToList().ForEach(listener => listener(arg0));
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public float fillAmount = 1f;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public UnityEvent onClick = new();
    }

    public class Slider : Component
    {
        private float _value;
        public UnityEvent<float> onValueChanged = new();

        /// <summary>Kept between 0 and 1; a change raises onValueChanged with the new value.</summary>
        public float value
        {
            get => _value;
            set
            {
                float clamped = Mathf.Clamp(value, 0f, 1f);
                if (clamped == _value) { return; }
                _value = clamped;
                onValueChanged.Invoke(clamped);
            }
        }
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// This is empty here, so nothing is recomputed; Unity rebuilds the layout under the given
        /// RectTransform at once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layout_root) { }
    }
}
