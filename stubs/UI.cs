// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events) and for TextMeshPro (TMPro).
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;

        // as in Unity, a listener's exception is logged and the game goes on
        public void Invoke()
        {
            try
            {
                calls?.Invoke();
            }
            catch (System.Exception e)
            {
                Debug.Log(e.GetType().Name + ": " + e.Message);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        /// <summary>
        /// Not clamped to a range here, unlike Unity's Slider.
        /// </summary>
        public float value;
    }

    public class Button : Component
    {
        public readonly Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
