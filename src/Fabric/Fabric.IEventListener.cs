/*
 * Defines an event listener that reports whether it is destroyed or active, fills caller lists by
 * event name or ID, and processes posted events.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Fabric {
    public interface IEventListener {
        bool IsDestroyed {
            get;
        }
        bool GetEventListeners(string eventName, List<EventListener> listeners);
        bool GetEventListeners(int eventID, List<EventListener> listeners);
        bool IsActive(GameObject parentGameObject);
        EventStatus Process(Event postedEvent);
    }
}
