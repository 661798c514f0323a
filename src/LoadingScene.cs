using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene by build index, showing a video ad first when one was asked for.
/// </summary>
public static class LoadingScene
{
    public static bool showVideoAd;

    public static void LoadScene(int sceneNumber)
    {
        if (showVideoAd)
        {
            TsAdsManager.ShowUnityAd();
        }
        SceneManager.LoadSceneAsync(sceneNumber);
    }
}
