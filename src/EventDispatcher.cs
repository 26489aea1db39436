using System;
using System.Collections.Generic;

/// <summary>
/// Delivers each event to the listeners added for its type, in the order they were added.
/// </summary>
public class EventDispatcher
{
    private Dictionary<string, List<Action<AppEvent>>> listeners = new Dictionary<string, List<Action<AppEvent>>>();

    public void AddEventListener(string type, Action<AppEvent> listener)
    {
        List<Action<AppEvent>> typeListeners;
        if (!listeners.TryGetValue(type, out typeListeners))
        {
            typeListeners = new List<Action<AppEvent>>();
            listeners.Add(type, typeListeners);
        }
        typeListeners.Add(listener);
    }

    public void DispatchEvent(AppEvent evt)
    {
        List<Action<AppEvent>> typeListeners;
        if (listeners.TryGetValue(evt.Type, out typeListeners))
        {
            // A copy, so listeners may add or remove listeners while the event is delivered.
            foreach (Action<AppEvent> listener in typeListeners.ToArray())
            {
                listener(evt);
            }
        }
    }

    public void DispatchEventWith(string type, object data)
    {
        DispatchEvent(new AppEvent(type, data));
    }
}
