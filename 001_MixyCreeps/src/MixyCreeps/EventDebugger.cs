/*
 * Logs every event named in EventNames. Awake uses reflection to read each public static field,
 * consts included, and registers a listener under that name. The listener prints the event name,
 * the sender and each parameter.
 */
using System.Reflection;
using UnityEngine;
using Altator.MessageSystem;

namespace MixyCreeps
{
    // debug
    public class EventDebugger : MonoBehaviour
    {
        void Awake()
        {
            foreach (FieldInfo field in typeof(EventNames).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                // For a static field, GetValue ignores its argument; each value read becomes the
                // name passed to AddListener.
                string eventName = (string)field.GetValue(typeof(EventNames));
                EventManager.Instance.AddListener(eventName, this, (sender, @params) =>
                {
                    Debug.LogFormat("event {0} triggered by {1}", eventName, sender);
                    Debug.Log("with parameters:");
                    // Each parameter is printed on its own line through its ToString.
                    foreach (var item in @params)
                    {
                        Debug.Log("  " + item.ToString());
                    }
                });
            }
        }
    }
}
