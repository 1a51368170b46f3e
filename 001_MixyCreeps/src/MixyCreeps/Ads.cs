/*
 * Ad reward tiers, plus string constants for the app identifier and the reward zones.
 */
namespace MixyCreeps
{
    public enum AdRewardType
    {
        Hight,
        Middle,
        Low
    }

    public static class Ads
    {
        public const string APP_ID = "APP_ID_PLACEHOLDER";
        public const string REWARD_ZONE = "REWARD_ZONE_PLACEHOLDER";
        public const string DEBUG_REWARD_ZONE = "DEBUG_REWARD_ZONE_PLACEHOLDER";
    }
}
