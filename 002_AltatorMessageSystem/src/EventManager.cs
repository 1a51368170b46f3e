/*
 * Routes string-keyed notifications to per-receiver callbacks held in a two-level dictionary:
 * event type, then receiver, then one delegate. AddListener creates the inner dictionary on first
 * use, PostNotification combines every stored delegate for a type into one multicast call, and
 * RemoveListener or RemoveEvent drop one receiver or a whole type. All callers share the lazily
 * created Instance.
 */
using System.Collections.Generic;
using System;

namespace Altator.MessageSystem
{
    public class EventManager
    {
        #region Singleton
        private static EventManager instance;

        public static EventManager Instance
        {
            get
            {
                // Created on first access; every later access returns the same object.
                if (instance == null)
                    instance = new EventManager();

                return instance;
            }
        }
        #endregion

        private Dictionary<string, Dictionary<object, OnEvent>> Listeners = new Dictionary<string, Dictionary<object, OnEvent>>();

        public delegate void OnEvent(object Sender, params object[] Params);

        /// <summary> 
        /// AddListener
        /// </summary>
        public void AddListener(string Event_Type, object Receiver, OnEvent Listener)
        {
            Dictionary<object, OnEvent> ListenerGroup = null;

            if (Listeners.TryGetValue(Event_Type, out ListenerGroup))
            {
                // Dictionary.Add throws if this receiver already has a callback for this event
                // type, so each receiver holds at most one per type.
                ListenerGroup.Add(Receiver, Listener);
                return;
            }

            ListenerGroup = new Dictionary<object, OnEvent>();
            ListenerGroup.Add(Receiver, Listener);

            Listeners.Add(Event_Type, ListenerGroup);
        }

        /// <summary>
        /// Remove specific event
        /// </summary>
        public void RemoveListener(string Event_Type, object Receiver)
        {
            Dictionary<object, OnEvent> ListenerGroup = null;
            if (Listeners.TryGetValue(Event_Type, out ListenerGroup))
            {
                // An unknown receiver is ignored, and an emptied inner dictionary is kept.
                ListenerGroup.Remove(Receiver);
            }
        }

        /// <summary>
        /// Run corresponding events
        /// </summary>
        public void PostNotification(string Event_Type, object Sender, params object[] args)
        {
            Dictionary<object, OnEvent> ListenerGroup = null;

            if (!Listeners.TryGetValue(Event_Type, out ListenerGroup))
                return;

            OnEvent Event = null;
            // All delegates are combined before any runs, so a listener that subscribes or
            // unsubscribes during the call does not alter the dictionary mid-enumeration.
            foreach (KeyValuePair<object, OnEvent> item in ListenerGroup)
            {
                if (item.Value != null)
                    Event += item.Value;
            }

            // Stays null when the group is empty, so nothing is invoked.
            if (Event != null)
                Event.Invoke(Sender, args);
        }

        /// <summary>
        /// Remove specific event type
        /// </summary>
        public void RemoveEvent(string Event_Type)
        {
            // An unknown type is ignored.
            Listeners.Remove(Event_Type);
        }
    }
}
