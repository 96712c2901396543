/*
 * Broadcasts events by EventID through one lazily made dispatcher object; the callbacks for an id
 * are chained into one multicast delegate and called in registration order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventDispatcher : MonoBehaviour
{
    private static EventDispatcher instance;

    public static EventDispatcher Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("EventDispatcher").AddComponent<EventDispatcher>();
            }
            return instance;
        }
    }

    private Dictionary<EventID, Action<Component, object>> listeners = new Dictionary<EventID, Action<Component, object>>();

    public void RegisterListener(EventID id, Action<Component, object> callback)
    {
        Action<Component, object> current;
        // A missing id leaves current null, and null + callback is just callback; adding the same
        // callback twice makes it run twice.
        listeners.TryGetValue(id, out current);
        listeners[id] = current + callback;
    }

    public void PostEvent(EventID id, Component sender = null, object param = null)
    {
        Action<Component, object> callbacks;
        if (!listeners.TryGetValue(id, out callbacks) || callbacks == null)
        {
            return;
        }
        foreach (Delegate d in callbacks.GetInvocationList())
        {
            // Unity's overloaded == treats a destroyed object as null, so callbacks of destroyed
            // components are skipped while the delegate still holds them.
            if (d.Target is UnityEngine.Object o && o == null)
            {
                continue;
            }
            ((Action<Component, object>)d)(sender, param);
        }
    }
}
