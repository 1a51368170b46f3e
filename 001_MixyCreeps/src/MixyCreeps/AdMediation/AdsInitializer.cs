/*
 * On Start, creates one AdColony and one Unity Ads provider and registers them with AdsManager,
 * Unity Ads first, so it gets priority whenever both are ready.
 */
using UnityEngine;

namespace MixyCreeps.AdMediation
{
    public class AdsInitializer : MonoBehaviour
    {
        void Start()
        {

            AdColonyProvider AdColonyProvider = new AdColonyProvider();
            UnityAdsProvider UnityAdsProvider = new UnityAdsProvider();

            AdsManager.AddProvider(UnityAdsProvider);
            AdsManager.AddProvider(AdColonyProvider);

        }
    }
}
