/*
 * Hides the banner ad when this scene starts.
 */
using UnityEngine;

public class SelectionScene : MonoBehaviour
{
    void Start()
    {
        TsAdsManager.HideBannerAd();
    }
}
