/*
 * Initializes the GameAnalytics SDK once this component starts.
 */
using GameAnalyticsSDK;
using UnityEngine;

namespace TowerRunner
{
    public class GameAnalyticsInit : MonoBehaviour
    {
        private void Start()
        {
            GameAnalytics.Initialize();
        }
    }
}
