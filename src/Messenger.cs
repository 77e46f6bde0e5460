/*
 * Keeps one multicast delegate per event key. Adding and removing combine handlers into it, and
 * broadcasting calls them all with the arguments.
 */
using System.Collections.Generic;

public delegate void MessengerCallback(params object[] args);

/// <summary>
/// Sends an event to the listeners of its tag.
/// </summary>
public static class Messenger
{
    private static readonly Dictionary<object, MessengerCallback> listeners = new Dictionary<object, MessengerCallback>();

    public static void AddListener<T>(T eventType, MessengerCallback handler)
    {
        listeners.TryGetValue(eventType, out MessengerCallback current);
        // A missing key leaves current null, and null plus the handler is just the handler.
        listeners[eventType] = current + handler;
    }

    public static void RemoveListener<T>(T eventType, MessengerCallback handler)
    {
        listeners.TryGetValue(eventType, out MessengerCallback current);
        // Removing the last handler leaves the key mapped to null.
        listeners[eventType] = current - handler;
    }

    public static void Broadcast<T>(T eventType, params object[] args)
    {
        listeners.TryGetValue(eventType, out MessengerCallback handler);
        // A key with no handlers, or only removed ones, does nothing.
        handler?.Invoke(args);
    }
}
