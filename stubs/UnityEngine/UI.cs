// Stand-in for the Unity engine, written from what src/ calls: UI graphics, slider and button, their
// events, and TextMeshPro's text.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";

        public RectTransform rectTransform
        {
            get { RectTransform r = GetComponent<RectTransform>(); return r != null ? r : gameObject.AddComponent<RectTransform>(); }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// Setting value fires this every time with the raw number, while Unity's Slider clamps the
        /// value to its range and skips the event when the value is unchanged.
        /// </summary>
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        float v;
        // Setting it invokes onValueChanged.
        public float value { get => v; set { v = value; onValueChanged.Invoke(value); } }
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}
