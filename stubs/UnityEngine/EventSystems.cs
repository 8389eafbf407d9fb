// Stand-in for UnityEngine.EventSystems: UIBehaviour (base of the UI components) and EventTrigger, whose
// entries hold a callback per event type. Nothing raises pointer events by itself; a caller (the example's
// console, a test) invokes the entries of an active trigger through EventTrigger.Raise.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

    public class BaseEventData { }

    public class EventTrigger : MonoBehaviour
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        /// <summary>What the event system does when the pointer event happens on this object.</summary>
        public void Raise(EventTriggerType id)
        {
            if (!isActiveAndEnabled) return;
            var data = new BaseEventData();
            foreach (var e in triggers.ToArray()) if (e.eventID == id) e.callback.Invoke(data);
        }
    }
}
