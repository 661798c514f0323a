/*
 * Keeps a single persisting background music object: Awake destroys the one carried over from an
 * earlier load, and Start keeps this scene's object and shows a banner ad.
 */
using UnityEngine;

public class MainScene : MonoBehaviour
{
    public static GameObject BgMusic;
    public GameObject bgMusicInstance;

    private void Awake()
    {
        if (BgMusic != null)
        {
            DestroyImmediate(BgMusic);
        }
    }
    void Start()
    {
        BgMusic = bgMusicInstance;
        DontDestroyOnLoad(BgMusic);

        TsAdsManager.ShowBannerAd();
    }
}
