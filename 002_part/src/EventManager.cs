/*
 * Keeps one scene-wide registry that maps event names to lists of callbacks, reached through the
 * static main that Awake sets. AddEventListener appends a callback, which can be marked to run
 * once. TriggerEvent runs every callback for a name in the order they were registered, then
 * removes the once-only ones. A comma-separated name fires each part in turn by recursion. Awake
 * must run before any listener is added or any event is fired, since both use main's dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventCallback
{
    public Action callback;
    public bool once;
}

public class EventManager : MonoBehaviour
{
    public static EventManager main;
    Dictionary<string, List<EventCallback>> registeredEventCallbacks;

    public bool debug;

    void Awake()
    {
        // A second instance throws rather than replacing main, so the first registry stays in use.
        if (main)
            throw new Exception("You should only have one EventManager component in a scene.");

        main = this;
        registeredEventCallbacks = new Dictionary<string, List<EventCallback>>();
    }

    void Start()
    {
        AddEventListener("test-event", () => Debug.Log("test event fired"));
    }

    public static void AddEventListener(string eventName, Action callback, bool once = false)
    {
        if (!main.registeredEventCallbacks.ContainsKey(eventName))
        {
            main.registeredEventCallbacks[eventName] = new List<EventCallback>();
        }

        var delegateData = new EventCallback();
        delegateData.callback = callback;
        delegateData.once = once;

        main.registeredEventCallbacks[eventName].Add(delegateData);
    }

    public static void TriggerEvent(string eventName)
    {
        // Null or empty names do nothing, which also keeps a null key away from the dictionary
        // lookup, where it would throw.
        if(eventName == string.Empty || eventName == null)
            return;

        // For "a,b" the parts fire as "a" then "b". Parts are not trimmed, so "a, b" fires " b".
        if(eventName.Contains(","))
        {
            foreach(var subEventName in eventName.Split(','))
            {
                TriggerEvent(subEventName);
            }
            return;
        }

        if (main.registeredEventCallbacks.ContainsKey(eventName))
        {
            if (main.debug)
                Debug.Log("EVENT: " + eventName);

            // Once-only callbacks are gathered and removed after the loop, because removing them
            // inside the foreach would change the list while it is being enumerated.
            var onceCallbacks = new List<EventCallback>();

            foreach (var callback in main.registeredEventCallbacks[eventName])
            {
                callback.callback();

                if (callback.once)
                {
                    onceCallbacks.Add(callback);
                }
            }

            foreach (var callback in onceCallbacks)
            {
                main.registeredEventCallbacks[eventName].Remove(callback);
            }
        }
        else if (main.debug)
        {
            Debug.Log("Unregistered event: " + eventName);
        }

    }
}
