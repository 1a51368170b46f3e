/*
 * Event key used with EventManager for the coin-counter-done notification.
 */
using UnityEngine;

namespace MixyCreeps
{
    public abstract class NotificationConstants
    {
        public const string ON_COIN_COUNTER_DONE = "ON_COIN_COUNTER_DONE ";
    }
}
