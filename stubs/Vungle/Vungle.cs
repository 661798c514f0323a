// Stand-in for the Vungle SDK: no ad service. It keeps what was asked of it; an ad is available once
// loaded, and playing it uses it.
using System.Collections.Generic;

public static class Vungle
{
    /// <summary>What was asked, in order.</summary>
    public static readonly List<string> Asked = new List<string>();
    static readonly HashSet<string> loaded = new HashSet<string>();

    public static void init(string appId) => Asked.Add("init " + appId);

    public static void loadAd(string placementId)
    {
        loaded.Add(placementId);
        Asked.Add("loadAd " + placementId);
    }

    public static bool isAdvertAvailable(string placementId) => loaded.Contains(placementId);

    public static void playAd(string placementId)
    {
        loaded.Remove(placementId);
        Asked.Add("playAd " + placementId);
    }

    internal static void Reset()
    {
        Asked.Clear();
        loaded.Clear();
    }
}
