/*
 * Holds debug hotkeys, each a key code paired with an action, in two lists polled in Update and in
 * LateUpdate. An action runs on the frame its key goes down, and nothing runs unless the debug
 * flag is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DebugKey {
    public KeyCode key;
    public Action action;

    public DebugKey (KeyCode key, Action action) {
        this.key = key;
        this.action = action;
    }
}

public class DebugManager : MonoBehaviour {
    public static DebugManager main;

    private List<DebugKey> keys;
    private List<DebugKey> lateKeys;

    private bool debug;
    public bool Debug
    {
        get
        {
            return debug;
        }
    }

    public void AddKey (KeyCode key, Action action) {
        CheckForKey(key);
        keys.Add(new DebugKey(key, action));
    }

    public void AddKeyLateUpdate (KeyCode key, Action action) {
        CheckForKey(key);
        lateKeys.Add(new DebugKey(key, action));
    }

    private void Awake () {
        if (main == null)
            main = this;

        // The lists exist only after this Awake, so registrations must come later.
        keys = new List<DebugKey>();
        lateKeys = new List<DebugKey>();
    }

    private void Update () {
        if (!debug)
            return;

        foreach (DebugKey key in keys) {
            if (Input.GetKeyDown(key.key))
                key.action();
        }
    }

    private void LateUpdate () {
        if (!debug)
            return;

        foreach (DebugKey key in lateKeys) {
            if (Input.GetKeyDown(key.key))
                key.action();
        }
    }

    /// <summary>
    /// Throws when the key code is already in either list, so each key maps to a single action
    /// across both phases.
    /// </summary>
    private void CheckForKey (KeyCode key) {
        if (keys.Find(k => k.key == key) != null ||
            lateKeys.Find(k => k.key == key) != null)
        {
            throw new Exception("Duplicate key code registration for: " + key);
        }
    }
}
