/*
 * Where the game reaches its data: player progress, shop, settings and analytics totals, each
 * made (and read from its saved file) on first access.
 */
namespace MixyCreeps
{
    public static class DataCenter
    {
        private static ILocalDataAdapter localData;
        private static IShopDataAdapter shopData;
        private static ISettingsDataAdapter settingsData;
        private static IAnalyticsDataAdapter analyticsData;

        public static ILocalDataAdapter LocalData => localData ?? (localData = new LocalDataAdapter());

        public static IShopDataAdapter ShopData => shopData ?? (shopData = new ShopDataAdapter());

        public static ISettingsDataAdapter SettingsData => settingsData ?? (settingsData = new SettingsDataAdapter());

        public static IAnalyticsDataAdapter AnalyticsData => analyticsData ?? (analyticsData = new AnalyticsDataAdapter());
    }
}
