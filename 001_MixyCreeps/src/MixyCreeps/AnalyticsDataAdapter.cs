/*
 * Lifetime analytics totals, saved in analytics.json after each change.
 */
using System;

namespace MixyCreeps
{
    public class AnalyticsDataAdapter : SavedDataAdapter, IAnalyticsDataAdapter
    {
        /// <summary>
        /// The fields of this class are the whole contents of the saved file, written through the
        /// base class's Write.
        /// </summary>
        [Serializable]
        private class Saved
        {
            public int buys;
            public int collectedCoins;
            public int mixes;
            public int plays;
            public int sells;
            public int sessions;
            public int spentCoins;
            public float playedTime;
        }

        /// <summary>
        /// Every property reads and writes this one instance; it is never replaced after
        /// construction.
        /// </summary>
        private readonly Saved saved;

        public AnalyticsDataAdapter() : base("analytics.json")
        {
            // When Read gives null, all totals start at zero.
            saved = Read<Saved>() ?? new Saved();
        }

        /// <summary>
        /// Each setter writes the whole record at once, so an increment such as TotalBuyCounter++
        /// costs one read of the field and one write of the file.
        /// </summary>
        public int TotalBuyCounter { get { return saved.buys; } set { saved.buys = value; Write(saved); } }
        public int TotalCollectedCoins { get { return saved.collectedCoins; } set { saved.collectedCoins = value; Write(saved); } }
        public int TotalMixCounter { get { return saved.mixes; } set { saved.mixes = value; Write(saved); } }
        public int TotalPlaysCounter { get { return saved.plays; } set { saved.plays = value; Write(saved); } }
        public int TotalSellCounter { get { return saved.sells; } set { saved.sells = value; Write(saved); } }
        public int TotalSessionCounter { get { return saved.sessions; } set { saved.sessions = value; Write(saved); } }
        public int TotalSpentCoins { get { return saved.spentCoins; } set { saved.spentCoins = value; Write(saved); } }
        /// <summary>
        /// Played time is the only total held as a float rather than a whole-number count.
        /// </summary>
        public float TotalPlayedTime { get { return saved.playedTime; } set { saved.playedTime = value; Write(saved); } }
    }
}
