/// <summary>
/// Wraps the bridge's load, show and readiness calls for interstitial view ids, skipping them for
/// users who are ad-free or have the bundle unlocked; for those users isAdLoaded reports false.
/// </summary>
public class AppInterstialAd
{
    public static void LoadAd(int viewId)
    {
        if (PlatformUtils.IsAdFreeUser() || PlatformUtils.IsSuperiorBundleUnlocked())
        {
            return;
        }
        AndroidAdBridge.Instance.LoadAd(viewId);
    }

    public static void ShowAd(int viewId)
    {
        if (PlatformUtils.IsAdFreeUser() || PlatformUtils.IsSuperiorBundleUnlocked())
        {
            return;
        }
        AndroidAdBridge.Instance.ShowAd(viewId);
    }

    public static bool isAdLoaded(int viewId)
    {
        if (PlatformUtils.IsAdFreeUser() || PlatformUtils.IsSuperiorBundleUnlocked())
        {
            return false;
        }
        return AndroidAdBridge.Instance.IsAdLoaded(viewId);
    }
}
