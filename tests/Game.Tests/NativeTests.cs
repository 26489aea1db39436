/*
 * Tests the native and ad layer from the game side. It covers rewarded slots, native messages
 * routed by view id and interstitials gated by purchase flags. It also covers ad position config
 * parsing, foreground-time analytics, cached video downloads and native callbacks. Watch sets a
 * slot's five callbacks to append a name to a list, so a test can compare the exact order of
 * events. Serve starts a local HTTP server on a free port; a background thread answers every
 * request with the same body and queues each path, so download tests can count network hits.
 * App.Printed captures log output, so analytics and native calls are checked as text.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using com.fortune.sim.game.cash.platform;
using com.unity3d.player;
using DraviVik;
using UnityEngine;
using Xunit;

[Collection("App")]
public class NativeTests
{
    static List<string> Watch(AppHintRewardAd ad)
    {
        var calls = new List<string>();
        ad.OnVideoLoaded = () => calls.Add("loaded");
        ad.OnVideoRewarded = () => calls.Add("rewarded");
        ad.OnVideoClosed = () => calls.Add("closed");
        ad.OnVideoClicked = () => calls.Add("clicked");
        ad.OnVideoFailure = () => calls.Add("failure");
        return calls;
    }

    /// <summary>
    /// Serves "clip" for every request from 127.0.0.1 on a free port; each requested path is queued.
    /// </summary>
    static HttpListener Serve(out string root, ConcurrentQueue<string> requests)
    {
        // Binding to port 0 lets the OS pick a free port, which is read back and released for
        // HttpListener to use.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        root = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        var server = new HttpListener();
        server.Prefixes.Add(root);
        server.Start();
        new Thread(() =>
        {
            try
            {
                // The loop ends only when GetContext throws once the listener is stopped or
                // disposed; the empty catch lets the thread exit.
                while (true)
                {
                    HttpListenerContext context = server.GetContext();
                    requests.Enqueue(context.Request.Url.AbsolutePath);
                    context.Response.OutputStream.Write(Encoding.UTF8.GetBytes("clip"));
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
            }
        }) { IsBackground = true }.Start();
        return server;
    }

    [Fact]
    public void RewardedSlotLoadsShowsRewardsClosesReloadsAndFailsWhenUnloaded()
    {
        // A show raises loaded, rewarded and closed in order and then loads again, so the slot is
        // ready once more.
        List<string> calls = Watch(AppHintRewardAd.Double);
        AppHintRewardAd.Double.LoadAd();
        Assert.True(AppHintRewardAd.Double.IsLoaded());
        AppHintRewardAd.Double.ShowAd();
        Assert.Equal(new[] { "loaded", "rewarded", "closed", "loaded" }, calls);
        Assert.True(AppHintRewardAd.Double.IsLoaded());

        List<string> unloaded = Watch(AppHintRewardAd.SkipLevel);
        // SkipLevel is never loaded here, so showing it only reports failure.
        Assert.False(AppHintRewardAd.SkipLevel.IsLoaded());
        AppHintRewardAd.SkipLevel.ShowAd();
        Assert.Equal(new[] { "failure" }, unloaded);
    }

    [Fact]
    public void NativeAdMessagesReachOnlyTheSlotOfTheirViewId()
    {
        List<string> hint = Watch(AppHintRewardAd.Hint);
        List<string> other = Watch(AppHintRewardAd.GetInk);
        foreach (string message in new[] { "OnAdClicked", "OnAdFailure", "OnAdRewarded" })
        {
            // Each message goes once with Hint's view id and once with an id no slot uses; only
            // the first may reach a handler.
            UnityPlayer.UnitySendMessage("AndroidAdBridge", message, AppHintRewardAd.Hint.ViewId.ToString());
            UnityPlayer.UnitySendMessage("AndroidAdBridge", message, "99");
        }
        Assert.Equal(new[] { "clicked", "failure", "rewarded" }, hint);
        Assert.Empty(other);
    }

    [Fact]
    public void InterstitialLoadsAndShowsForAnUnpaidPlayer()
    {
        // Both flags are cleared so the player counts as unpaid.
        UnityPlatform.AdFree = false;
        UnityPlatform.SuperiorBundleUnlocked = false;
        AppInterstialAd.LoadAd(101);
        Assert.True(AppInterstialAd.isAdLoaded(101));
        AppInterstialAd.ShowAd(101);
        Assert.False(AppInterstialAd.isAdLoaded(101));
    }

    [Theory]
    [InlineData(true, false, 102)]
    [InlineData(false, true, 104)]
    public void InterstitialDoesNothingForAdFreeOrBundlePlayers(bool adFree, bool bundle, int viewId)
    {
        // LoadAd runs before the flags are set, so the bridge holds viewId. With a flag set,
        // isAdLoaded reports false, ShowAd leaves the ad in place and LoadAd for viewId + 1 is not
        // sent. The two cases use ids 102/103 and 104/105 so they cannot overlap.
        AppInterstialAd.LoadAd(viewId);
        try
        {
            UnityPlatform.AdFree = adFree;
            UnityPlatform.SuperiorBundleUnlocked = bundle;
            Assert.False(AppInterstialAd.isAdLoaded(viewId));
            AppInterstialAd.ShowAd(viewId);
            AppInterstialAd.LoadAd(viewId + 1);
        }
        finally
        {
            UnityPlatform.AdFree = false;
            UnityPlatform.SuperiorBundleUnlocked = false;
        }
        Assert.True(AndroidAdBridge.Instance.IsAdLoaded(viewId));
        Assert.False(AndroidAdBridge.Instance.IsAdLoaded(viewId + 1));
    }

    [Fact]
    public void AdPositionConfigReadsItsAdsAndTellsTheirNetworks()
    {
        // The third entry's network value matches neither check, and it has no priority field.
        var config = JsonUtility.FromJson<AdPositionConfig>("{\"enable\":1,\"display_interval\":30,\"ads\":["
            + "{\"ad_network\":1,\"key\":\"fb\",\"priority\":2},{\"ad_network\":2,\"key\":\"admob\"},{\"ad_network\":3,\"key\":\"x\"}]}");
        Assert.Equal((1, 30), (config.enable, config.display_interval));
        Assert.Equal(new[] { "fb", "admob", "x" }, config.ads.Select(a => a.key));
        Assert.Equal(2, config.ads[0].priority);
        Assert.Equal(new[] { true, false, false }, config.ads.Select(a => a.IsFaceBook()));
        Assert.Equal(new[] { false, true, false }, config.ads.Select(a => a.IsAdmob()));
    }

    [Fact]
    public void ForegroundTimeIsReportedInWholeSecondsPastTenAndShorterSpansCarryOver()
    {
        // This first 11-second span happens before output is captured; the spans below show what
        // is reported and what is held back.
        App.Run("resume;wait 11;pause");
        // 12 seconds is over ten and is reported as 12.
        Assert.Contains("[analytics] activity_time 12", App.Printed(() => App.Run("resume;wait 12;pause")));
        // 4 seconds is under ten and is held back.
        Assert.DoesNotContain("activity_time", App.Printed(() => App.Run("resume;wait 4;pause")));
        // 7 more seconds joins the held 4 and is reported as 11.
        Assert.Contains("[analytics] activity_time 11", App.Printed(() => App.Run("resume;wait 7;pause")));
    }

    [Fact]
    public void DownloadLandsInTheCacheUnderItsBase64NameOnce()
    {
        var requests = new ConcurrentQueue<string>();
        using HttpListener server = Serve(out string root, requests);
        string url = root + "clip.mp4";
        var done = new BlockingCollection<bool>();

        // Results pass through a BlockingCollection so the test can wait for the callback with a
        // timeout.
        string printed = App.Printed(() => new DownloadManager().DownloadFile(url, done.Add));
        Assert.True(done.TryTake(out bool downloaded, 10000));
        Assert.True(downloaded);
        // The cache name is vdad_, then the Base64 of the URL's UTF-8 bytes with / replaced by _
        // so it forms a valid file name, then .mp4.
        string cached = Path.Combine(Application.persistentDataPath, "vdad_" + Convert.ToBase64String(Encoding.UTF8.GetBytes(url)).Replace('/', '_') + ".mp4");
        Assert.Equal("clip", File.ReadAllText(cached));
        Assert.Contains("[analytics] float_video_ad download_video", printed);

        // A repeat download of the same URL calls back with false right away (timeout 0), and the
        // server saw only one request.
        new DownloadManager().DownloadFile(url, done.Add);
        Assert.True(done.TryTake(out downloaded, 0));
        Assert.False(downloaded);
        Assert.Single(requests);
    }

    [Fact]
    public void DownloadPastTwentyCachedFilesDeletesTheOldest()
    {
        string folder = Application.persistentDataPath;
        // Makes 22 empty cache files written 60 down to 39 minutes ago, so vdad_old0 is the
        // oldest.
        foreach (string file in Directory.GetFiles(folder, "vdad_*")) File.Delete(file);
        for (int i = 0; i < 22; i++)
        {
            string file = Path.Combine(folder, "vdad_old" + i);
            File.WriteAllText(file, "");
            File.SetLastWriteTime(file, DateTime.Now.AddMinutes(i - 60));
        }
        var requests = new ConcurrentQueue<string>();
        using HttpListener server = Serve(out string root, requests);
        var done = new BlockingCollection<bool>();

        new DownloadManager().DownloadFile(root + "new.mp4", done.Add);

        Assert.True(done.TryTake(out _, 10000));
        var left = Directory.GetFiles(folder, "vdad_*").Select(Path.GetFileName).ToList();
        // 22 old files plus the new one make 23; removing the two oldest leaves 21.
        Assert.Equal(21, left.Count);
        Assert.DoesNotContain("vdad_old0", left);
        Assert.DoesNotContain("vdad_old1", left);
        Assert.Contains("vdad_old2", left);
    }

    [Fact]
    public void NativeReUpdateAndVideoUploadedReachTheGame()
    {
        int uploads = 0;
        Reg.EventDispatcher.AddEventListener("video_uploaded", e => uploads++);
        int reads = UnityPlatform.ConfigReads;

        // OnReUpdate must read the config once more, and OnVideoUploaded with a null argument must
        // still raise one dispatcher event.
        AndroidAdBridge.Instance.OnReUpdate();
        UnityPlayer.UnitySendMessage("AndroidAdBridge", "OnVideoUploaded", null);

        Assert.Equal(reads + 1, UnityPlatform.ConfigReads);
        Assert.Equal(1, uploads);
    }

    [Fact]
    public void SettingsButtonOpensTheNativeSettingsAndTracksTheClick()
    {
        App.Load("Home");
        // One click must both open the native settings page and log the analytics event.
        string printed = App.Printed(() => App.Run("click SettingsButton"));
        Assert.Contains("[native] settings page opened", printed);
        Assert.Contains("[analytics] user_behavior home setting", printed);
    }
}
