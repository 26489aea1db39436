/*
 * Loads Splash and checks that it ends in Home with multi-touch off. The GameCoreData and
 * AndroidAdBridge instances captured before the load must be unchanged. The island manager and an
 * ActivityLog must exist, and the launch count must be 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("App")]
public class LaunchTests
{
    [Fact]
    public void SplashLoadsHomeWithTheLastingObjectsMadeOnce()
    {
        GameCoreData coreData = GameCoreData.Instance;
        AndroidAdBridge adBridge = AndroidAdBridge.Instance;

        App.Load("Splash");

        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.False(Input.multiTouchEnabled);
        Assert.Same(coreData, GameCoreData.Instance);
        Assert.Same(adBridge, AndroidAdBridge.Instance);
        Assert.NotNull(IslandUpgradeManager.Instance);
        Assert.NotNull(Object.FindObjectOfType<ActivityLog>());
        Assert.Equal(1, PlayerPrefs.GetInt("us_launch_count"));
    }
}
