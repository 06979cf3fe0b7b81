/*
 * Every listener for an event name is combined into one multicast Callback. When the last listener
 * for a name is removed, its entry is dropped, so Broadcast finds nothing for that name.
 */
using System.Collections.Generic;

namespace BoomLagoon.Kit
{
    public delegate void Callback();

    /// <summary>
    /// Events by name: listeners added and removed, a broadcast calls those of its name.
    /// </summary>
    public static class Messenger
    {
        static Dictionary<string, Callback> eventTable = new Dictionary<string, Callback>();

        public static void AddListener(string eventType, Callback handler)
        {
            Callback d;
            eventTable.TryGetValue(eventType, out d);
            // For a new name d is null, and null + handler is just handler.
            eventTable[eventType] = d + handler;
        }

        public static void RemoveListener(string eventType, Callback handler)
        {
            Callback d;
            if (eventTable.TryGetValue(eventType, out d))
            {
                d -= handler;
                if (d == null)
                    eventTable.Remove(eventType);
                else
                    eventTable[eventType] = d;
            }
        }

        public static void Broadcast(string eventType)
        {
            Callback d;
            if (eventTable.TryGetValue(eventType, out d))
            {
                // Listeners run in the order they were added. An exception in one stops the ones
                // after it.
                d();
            }
        }
    }
}
