// Stand-in for the Unity engine (not rebuilt here): the UI components, events and pointer handlers
// the scripts use. Nothing is drawn; the host reads the values and delivers clicks and presses.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
    }

    public class UnityEvent<T0, T1>
    {
        private readonly List<UnityAction<T0, T1>> calls = new List<UnityAction<T0, T1>>();
        public void AddListener(UnityAction<T0, T1> call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> call in calls.ToArray()) call(arg0, arg1); }
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Text : Component
    {
        public string text { get; set; }
    }

    public class Image : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Carries no data in this stub, unlike Unity's PointerEventData, which holds the pointer
    /// position, button and more.
    /// </summary>
    public class PointerEventData { }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine
{
    public class Canvas : Component
    {
        public int sortingOrder { get; set; }
    }
}
