/*
 * Keeps one delegate per event name and lets listeners be added and called with zero to three
 * arguments. Add chains each new handler onto the name's delegate, so listeners run in the order
 * they were added. Broadcast casts the stored delegate to the Action type of its arguments. When
 * no listener exists or the types differ, nothing runs.
 */
using System;
using System.Collections.Generic;

namespace Public
{
    // Global events by name (SimpleButton): listeners added per name, Broadcast calls them.
    public static class Messenger
    {
        static Dictionary<string, Delegate> m_EventTable = new Dictionary<string, Delegate>();

        static void Add(string eventType, Delegate handler)
        {
            Delegate d;
            // For a new name d stays null, and Delegate.Combine(null, handler) returns the handler
            // alone. A handler of another Action type under the same name makes Combine throw.
            m_EventTable.TryGetValue(eventType, out d);
            m_EventTable[eventType] = Delegate.Combine(d, handler);
        }

        public static void AddListener(string eventType, Action handler) { Add(eventType, handler); }
        public static void AddListener<T>(string eventType, Action<T> handler) { Add(eventType, handler); }
        public static void AddListener<T, U>(string eventType, Action<T, U> handler) { Add(eventType, handler); }
        public static void AddListener<T, U, V>(string eventType, Action<T, U, V> handler) { Add(eventType, handler); }

        static Delegate Get(string eventType)
        {
            Delegate d;
            m_EventTable.TryGetValue(eventType, out d);
            return d;
        }

        public static void Broadcast(string eventType)
        {
            // The as cast gives null for a delegate with other parameter types.
            var d = Get(eventType) as Action;
            if (d != null) d();
        }

        public static void Broadcast<T>(string eventType, T arg1)
        {
            var d = Get(eventType) as Action<T>;
            if (d != null) d(arg1);
        }

        public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
        {
            var d = Get(eventType) as Action<T, U>;
            if (d != null) d(arg1, arg2);
        }

        public static void Broadcast<T, U, V>(string eventType, T arg1, U arg2, V arg3)
        {
            var d = Get(eventType) as Action<T, U, V>;
            if (d != null) d(arg1, arg2, arg3);
        }
    }
}
