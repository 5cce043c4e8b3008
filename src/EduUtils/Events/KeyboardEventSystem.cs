using System;
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>
    /// Watches keys and reports each press through KeyBoardEvent; a mapped alias key is reported
    /// as its target key. It lives on its own object in the current scene and is made again when
    /// a scene load has destroyed it.
    /// </summary>
    public class KeyboardEventSystem : MonoBehaviour
    {
        static KeyboardEventSystem instance;

        readonly List<KeyCode> keys = new List<KeyCode>();
        readonly Dictionary<KeyCode, KeyCode> aliases = new Dictionary<KeyCode, KeyCode>();

        public event Action<KeyboardEventType, KeyCode> KeyBoardEvent;

        public static KeyboardEventSystem getInstance()
        {
            if (instance == null)
            {
                instance = new GameObject("KeyboardEventSystem").AddComponent<KeyboardEventSystem>();
            }
            return instance;
        }

        public void addKey(KeyCode[] newKeys)
        {
            keys.AddRange(newKeys);
        }

        public void addMap(KeyCode alias, KeyCode target)
        {
            aliases[alias] = target;
        }

        void Update()
        {
            foreach (KeyCode key in keys)
            {
                if (Input.GetKeyDown(key))
                {
                    Raise(key);
                }
            }
            foreach (KeyValuePair<KeyCode, KeyCode> alias in aliases)
            {
                if (Input.GetKeyDown(alias.Key))
                {
                    Raise(alias.Value);
                }
            }
        }

        void Raise(KeyCode key)
        {
            Action<KeyboardEventType, KeyCode> handlers = KeyBoardEvent;
            if (handlers != null)
            {
                handlers(KeyboardEventType.DOWN, key);
            }
        }
    }
}
