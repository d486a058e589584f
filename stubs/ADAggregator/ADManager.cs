// Stand-in for the ad aggregator SDK (Runtime.ADAggregator): no ads are served; loading is logged.
using UnityEngine;

namespace Runtime.ADAggregator
{
    public enum AD_Type
    {
        Rewarded
    }

    public class ADManager
    {
        public static ADManager Instance { get; } = new ADManager();

        public void LoadAD(AD_Type type) => Debug.Log("ad loaded: " + type);
    }
}
