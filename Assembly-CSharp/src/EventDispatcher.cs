using System.Collections.Generic;

public class EventDispatcher
{
    private readonly List<EventListener> _listeners = new List<EventListener>();

    public void addListener(EventListener listener)
    {
        if (!_listeners.Contains(listener))
            _listeners.Add(listener);
    }

    public void removeListener(EventListener listener)
    {
        _listeners.Remove(listener);
    }

    public bool isListener(EventListener listener)
    {
        return _listeners.Contains(listener);
    }

    // Listeners may add or remove listeners while handling, so a copy is walked.
    public void dispatchEvent(GameEvent e)
    {
        // A listener destroyed with its scene (a popup left open) hears nothing more.
        _listeners.RemoveAll(listener => listener is UnityEngine.Object && (UnityEngine.Object)listener == null);
        EventListener[] listeners = _listeners.ToArray();
        for (int i = 0; i < listeners.Length; i++)
        {
            if (_listeners.Contains(listeners[i]))
                listeners[i].handleEvent(e);
        }
    }
}
