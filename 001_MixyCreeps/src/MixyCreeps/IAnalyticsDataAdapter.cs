/*
 * Lifetime analytics totals: buy, sell, mix, play and session counters, coins collected and spent,
 * and played time as the only float.
 */
namespace MixyCreeps
{
    /// <summary>
    /// Generic interface of the analytics data adapter
    /// </summary>
    public interface IAnalyticsDataAdapter : IDataAdapter
    {

        int TotalBuyCounter { get; set; }
        int TotalCollectedCoins { get; set; }
        int TotalMixCounter { get; set; }
        int TotalPlaysCounter { get; set; }
        int TotalSellCounter { get; set; }
        int TotalSessionCounter { get; set; }
        int TotalSpentCoins { get; set; }
        float TotalPlayedTime { get; set; }
    }
}
