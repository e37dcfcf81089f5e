// Stand-in for the Unity engine's UI (UnityEngine.UI), events (UnityEngine.Events) and pointer events
// (UnityEngine.EventSystems), kept plain: nothing is drawn; the host reads the values and sends the pointer events.
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position { get; set; }
    }

    public class EventSystem : MonoBehaviour { }
    public class StandaloneInputModule : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [SerializeField] Color _color = Color.white;
        public Color color { get { return _color; } set { _color = value; } }
    }

    public class Text : Graphic
    {
        [SerializeField] string _text = "";
        public string text { get { return _text; } set { _text = value; } }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite _sprite;
        [SerializeField] float _fillAmount = 1f;
        public Sprite sprite { get { return _sprite; } set { _sprite = value; } }
        public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp(value, 0f, 1f); } }
    }

    public class Slider : MonoBehaviour, IPointerDownHandler, IDragHandler
    {
        [SerializeField] float _minValue, _maxValue = 1f, _value;
        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        /// <summary>
        /// Reclamping here changes the value without firing onValueChanged, while Unity's slider
        /// fires it when a new maximum moves the value.
        /// </summary>
        public float maxValue { get { return _maxValue; } set { _maxValue = value; _value = Mathf.Clamp(_value, _minValue, _maxValue); } }
        public float value
        {
            get { return _value; }
            set
            {
                float v = Mathf.Clamp(value, _minValue, _maxValue);
                if (v == _value) return;
                _value = v;
                onValueChanged.Invoke(v);
            }
        }

        /// <summary>A press or drag sets the value from where the pointer is across the slider's width.</summary>
        public void OnPointerDown(PointerEventData eventData) { OnDrag(eventData); }
        public void OnDrag(PointerEventData eventData)
        {
            float width = ((RectTransform)transform).rect.width;
            value = _minValue + (_maxValue - _minValue) * Mathf.Clamp((eventData.position.x - transform.position.x) / width + 0.5f, 0f, 1f);
        }
    }

    public class Toggle : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] bool _isOn = true;
        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>
        /// Always flips here, while Unity's toggle ignores the click when it is inactive or not
        /// interactable, or when it comes from a button other than the left one.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { isOn = !isOn; }
    }
}
