// Stand-in for the Unity engine: the UI types, UnityEvent and the pointer handlers. Nothing is drawn;
// the host clicks a button by invoking onClick and presses an area through its pointer handlers.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        UnityAction calls = () => { };

        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls();
    }

    public class UnityEvent<T0>
    {
        UnityAction<T0> calls = x => { };

        public void AddListener(UnityAction<T0> call) => calls += call;
        public void Invoke(T0 arg0) => calls(arg0);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }

    public class Button : MonoBehaviour
    {
        /// <summary>
        /// In this stub nothing checks the button before onClick runs, while Unity's Button raises
        /// onClick only when an active, interactable button is clicked.
        /// </summary>
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : MonoBehaviour
    {
        bool m_isOn;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return m_isOn; }
            set
            {
                if (m_isOn == value)
                    return;
                m_isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
