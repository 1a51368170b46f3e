/*
 * Turns game events received through EventManager into Unity Analytics custom events and keeps
 * lifetime counters in DataCenter.AnalyticsData. Each handler builds a parameter dictionary and
 * passes it to SendAnalyticsEvent. Session state is the time mark timeSession and the run counter
 * runCounterSession. Both are reset at Awake and on each app resume that is counted as a new
 * session. Each level end adds the time since the mark to the total played time and moves the
 * mark. A true hasVideo makes the next resume skip the new-session event; this class only ever
 * clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Altator.MessageSystem;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using UnityEngine.CrashLog;

namespace MixyCreeps.Analytics
{
    public class AnalyticsManager : MonoBehaviour
    {
        /// <summary>
        /// Read and cleared in OnApplicationPause; while it is true, the next resume is not counted
        /// as a new session.
        /// </summary>
        public static bool hasVideo = false;

        /// <summary>
        /// Time.time at the last session start or level end; the difference to the current
        /// Time.time is what gets added to the total played time.
        /// </summary>
        private float timeSession;
        /// <summary>
        /// Number of the run within the current session, reported as "Current Session Run Number";
        /// reset to 0 whenever a new session is counted.
        /// </summary>
        private int runCounterSession;

        /// <summary>
        /// Passed to CrashReporting.Init in Awake; because the field is serialized, a value set in
        /// the inspector replaces the default.
        /// </summary>
        [SerializeField]
        private string UPID = "YOUR_UNITY_PROJECT_ID";

        private void Awake()
        {
            // Keeps the listeners and session counters alive across scene loads, so session time
            // is not lost on a scene change.
            DontDestroyOnLoad(transform.gameObject);
            CrashReporting.Init(UPID, string.Empty, string.Empty);
            ResetSessionData();
        }

        private void ResetSessionData()
        {
            timeSession = Time.time;
            runCounterSession = 0;
        }

        /// <summary>
        /// Each listener is registered under this object as owner, matching the RemoveListener
        /// calls in OnDisable.
        /// </summary>
        private void OnEnable()
        {
            EventManager.Instance.AddListener("START_MIX_SEQUENCE", this, OnMix);
            EventManager.Instance.AddListener("BUY_ESSENCE", this, OnBuyEssence);
            EventManager.Instance.AddListener("SELL_ESSENCE", this, OnSellEssence);
            EventManager.Instance.AddListener("LEVEL_END", this, OnLevelEnd);
            EventManager.Instance.AddListener("AVAILABLE_VIDEO", this, OnVideoAvailable);
            EventManager.Instance.AddListener("END_VIDEO", this, OnVideoEnd);
        }
        private void OnDisable()
        {
            EventManager.Instance.RemoveListener("START_MIX_SEQUENCE", this);
            EventManager.Instance.RemoveListener("BUY_ESSENCE", this);
            EventManager.Instance.RemoveListener("SELL_ESSENCE", this);
            EventManager.Instance.RemoveListener("LEVEL_END", this);
            EventManager.Instance.RemoveListener("AVAILABLE_VIDEO", this);
            EventManager.Instance.RemoveListener("END_VIDEO", this);
        }

        private void OnMix(object Sender, object[] Params)
        {
            DataCenter.AnalyticsData.TotalMixCounter++;

            string eventFormatted = "Mix";
            Dictionary<string, object> dataMix = new Dictionary<string, object>();
            dataMix.Add("Creature ID", Params[0]);
            SendAnalyticsEvent(eventFormatted, dataMix);
        }
        /// <summary>
        /// Params[0] is the essence name and Params[1] the price; Convert.ToInt32 accepts any
        /// convertible boxed value, so for example a boxed 200 adds 200 to the coins spent.
        /// </summary>
        private void OnBuyEssence(object Sender, object[] Params)
        {
            DataCenter.AnalyticsData.TotalBuyCounter++;
            DataCenter.AnalyticsData.TotalSpentCoins += Convert.ToInt32(Params[1]);

            string eventFormatted = "BuyEssence";
            Dictionary<string, object> dataBuy = new Dictionary<string, object>();
            dataBuy.Add("Essence name", Params[0]);
            dataBuy.Add("Essence current price", Params[1]);
            SendAnalyticsEvent(eventFormatted, dataBuy);
        }
        /// <summary>
        /// Params[0] must be a ParentCard and Params[1] a boxed int; any other type makes the casts
        /// throw InvalidCastException.
        /// </summary>
        private void OnSellEssence(object Sender, object[] Params)
        {
            DataCenter.AnalyticsData.TotalSellCounter++;

            string eventFormatted = "SellEssence";
            Dictionary<string, object> dataSell = new Dictionary<string, object>();
            dataSell.Add("Essence name", ((ParentCard)Params[0]).EssenceOwned.ParentData.Name);
            dataSell.Add("Essence current price", (int)Params[1]);
            SendAnalyticsEvent(eventFormatted, dataSell);
        }

        /// <summary>
        /// Needs at least eight parameters in the order given in the trailing comment; fewer throws
        /// IndexOutOfRangeException. Sends two events: one for this run, then the lifetime totals.
        /// </summary>
        private void OnLevelEnd(object Sender, object[] Params) //creature Id, coins, chunk, timer, keys,cause death, Average FPS, On Death FPS
        {
            // Incremented before the event is built, so the first run of a session reports 1.
            runCounterSession++;
            

            string eventFormatted = "EndGameRun";
           
            Dictionary<string, object> dataEndGameRun = new Dictionary<string, object>();
            dataEndGameRun.Add("Creature ID", Params[0]);
            dataEndGameRun.Add("Coins", Params[1]);
            dataEndGameRun.Add("Chunk", Params[2]);
            dataEndGameRun.Add("Time", Params[3]);
            dataEndGameRun.Add("Keys", Params[4]);
            dataEndGameRun.Add("Cause Death", Params[5]);
            dataEndGameRun.Add("Average FPS", Params[6]);
            dataEndGameRun.Add("On Death FPS", Params[7]);
            dataEndGameRun.Add("Current Session Run Number", runCounterSession);
            SendAnalyticsEvent(eventFormatted, dataEndGameRun);
            
            DataCenter.AnalyticsData.TotalPlaysCounter++;
            // The (int) unbox works only when Params[1] is exactly a boxed int.
            DataCenter.AnalyticsData.TotalCollectedCoins += (int)Params[1];
            // Example: mark at 100 s and Time.time 160 s adds 60 s to the total; the mark then
            // moves to 160, so the next run counts from here. The first run of a session also
            // includes time spent before it since the session reset.
            var sessionLenght = Time.time - timeSession;
            DataCenter.AnalyticsData.TotalPlayedTime += sessionLenght;
            timeSession = Time.time;

            string eventFormattedTotalData = "TotalData";
            // A new dictionary is needed because the run event's dictionary has already been
            // handed to CustomEvent.
            dataEndGameRun = new Dictionary<string, object>();
            dataEndGameRun.Add("Total Essences Bought ", DataCenter.AnalyticsData.TotalBuyCounter);
            dataEndGameRun.Add("Total Essences Sold", DataCenter.AnalyticsData.TotalSellCounter);
            dataEndGameRun.Add("Total Coins Collected", DataCenter.AnalyticsData.TotalCollectedCoins);
            dataEndGameRun.Add("Total Essences Mixed", DataCenter.AnalyticsData.TotalMixCounter);            
            dataEndGameRun.Add("Total Play Count", DataCenter.AnalyticsData.TotalPlaysCounter);
            dataEndGameRun.Add("Total Coins Spent", DataCenter.AnalyticsData.TotalSpentCoins);
            dataEndGameRun.Add("Total Played Time", DataCenter.AnalyticsData.TotalPlayedTime);
            dataEndGameRun.Add("Total Starts Collected", DataCenter.LocalData.GetTotalStars());
            SendAnalyticsEvent(eventFormattedTotalData, dataEndGameRun);

        }
        private void OnVideoAvailable(object Sender, object[] Params)
        {
            string eventFormatted = "Available Video";
            Dictionary<string, object> dataMix = new Dictionary<string, object>();
            SendAnalyticsEvent(eventFormatted, dataMix);
        }
        private void OnVideoEnd(object Sender, object[] Params)
        {
            string eventFormatted = "Watch Video";
            Dictionary<string, object> dataMix = new Dictionary<string, object>();
            dataMix.Add("Completely Watched", Params[0]);
            SendAnalyticsEvent(eventFormatted, dataMix);
        }

        /// <summary>
        /// Acts only on resume (pauseStatus false). Without a pending video it counts a new
        /// session, sends StartSession and resets the session mark and run counter. hasVideo is
        /// cleared on every resume either way.
        /// </summary>
        void OnApplicationPause(bool pauseStatus)
        {
            if (!pauseStatus)
            {   
                if(!hasVideo) //analytics STARTSESION
                {
                    DataCenter.AnalyticsData.TotalSessionCounter++;
                    runCounterSession = 0;
                    string eventFormatted = "StartSession";
                    Dictionary<string, object> dataMix = new Dictionary<string, object>();
                    dataMix.Add("Session Counter", DataCenter.AnalyticsData.TotalSessionCounter);
                    SendAnalyticsEvent(eventFormatted, dataMix);
                    ResetSessionData();
                }
                hasVideo = false;
            }
        }


        /// <summary>
        /// Sends through Analytics.CustomEvent and logs the AnalyticsResult; only when the result
        /// is Ok does it also log each key-value pair sent.
        /// </summary>
        private void SendAnalyticsEvent(String customEventName, IDictionary<string, object> eventData)
        {
            AnalyticsResult eventResult = UnityEngine.Analytics.Analytics.CustomEvent(customEventName, eventData);

            Debug.LogFormat("#ANALYTICS# event {0} - result {1}", customEventName, eventResult);

            if (eventResult != AnalyticsResult.Ok)
            {
                Debug.Log("UNITY Analytics PersonalEclipseFilter - Analytics ERROR: " + eventData);

            }
            else
            {
                Debug.Log("UNITY Analytics PersonalEclipseFilter SEND EVENT " + customEventName);

                foreach (KeyValuePair<string, object> entry in eventData)
                {
                    Debug.Log("UNITY Analytics PersonalEclipseFilter - " + entry);

                }

                Debug.Log("XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXPersonalEclipseFilterXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX");
                Debug.Log("XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXPersonalEclipseFilterXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX");
                Debug.Log("XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXPersonalEclipseFilterXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX");
            }

        }

    }
}
