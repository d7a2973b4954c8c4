// Stand-in for the community "Messenger" event script: named events with 0 to 3 typed
// arguments. Own code written from the project's callers.
using System;
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

public static class Messenger
{
    /// <summary>Event name -> combined listeners; an event with no listener has no entry.</summary>
    public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

    public static void AddListener(string eventType, Callback handler) { Add(eventType, handler); }
    public static void AddListener<T>(string eventType, Callback<T> handler) { Add(eventType, handler); }
    public static void AddListener<T, U>(string eventType, Callback<T, U> handler) { Add(eventType, handler); }
    public static void AddListener<T, U, V>(string eventType, Callback<T, U, V> handler) { Add(eventType, handler); }

    public static void RemoveListener(string eventType, Callback handler) { Remove(eventType, handler); }
    public static void RemoveListener<T>(string eventType, Callback<T> handler) { Remove(eventType, handler); }
    /// <summary>
    /// There is no three-argument RemoveListener here, unlike the Messenger script, so a
    /// Callback&lt;T, U, V&gt; listener stays in eventTable until ResetState or a direct edit of
    /// the table.
    /// </summary>
    public static void RemoveListener<T, U>(string eventType, Callback<T, U> handler) { Remove(eventType, handler); }

    public static void Broadcast(string eventType)
    {
        var d = Listeners<Callback>(eventType);
        if (d != null) d();
    }

    public static void Broadcast<T>(string eventType, T arg1)
    {
        var d = Listeners<Callback<T>>(eventType);
        if (d != null) d(arg1);
    }

    public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
    {
        var d = Listeners<Callback<T, U>>(eventType);
        if (d != null) d(arg1, arg2);
    }

    public static void Broadcast<T, U, V>(string eventType, T arg1, U arg2, V arg3)
    {
        var d = Listeners<Callback<T, U, V>>(eventType);
        if (d != null) d(arg1, arg2, arg3);
    }

    internal static void ResetState()
    {
        eventTable.Clear();
    }

    static void Add(string eventType, Delegate handler)
    {
        if (handler == null)
            throw new ArgumentNullException("handler");
        Delegate current;
        if (eventTable.TryGetValue(eventType, out current))
        {
            CheckSignature(eventType, current, handler.GetType());
            eventTable[eventType] = Delegate.Combine(current, handler);
        }
        else
        {
            eventTable[eventType] = handler;
        }
    }

    static void Remove(string eventType, Delegate handler)
    {
        Delegate current;
        if (handler == null || !eventTable.TryGetValue(eventType, out current))
            return;
        CheckSignature(eventType, current, handler.GetType());
        var rest = Delegate.Remove(current, handler);
        if (rest == null)
            eventTable.Remove(eventType);
        else
            eventTable[eventType] = rest;
    }

    /// <summary>The event's listeners as TDelegate; null when nobody listens.</summary>
    static TDelegate Listeners<TDelegate>(string eventType) where TDelegate : Delegate
    {
        Delegate current;
        if (!eventTable.TryGetValue(eventType, out current))
            return null;
        CheckSignature(eventType, current, typeof(TDelegate));
        return (TDelegate)current;
    }

    static void CheckSignature(string eventType, Delegate current, Type wanted)
    {
        // A mismatch throws InvalidOperationException here, where Messenger throws its own
        // listener or broadcast exception types.
        if (current.GetType() != wanted)
            throw new InvalidOperationException(string.Format(
                "Messenger: event \"{0}\" has listeners of type {1}, not {2}.",
                eventType, current.GetType().Name, wanted.Name));
    }
}
