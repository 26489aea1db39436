/*
 * Connects game code to a native Android ad class through static JNI calls, and sends that side's
 * ad events back to callbacks keyed by view id. Awake builds five per-event dictionaries, opens
 * the Java class only on Android, then has AppHintRewardAd fill the dictionaries. Later, each On*
 * event method looks up and runs the callback for the incoming id. Off Android the class handle
 * stays null, so the queries return false or null and the load, show and log calls do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidAdBridge : MonoBehaviour
{
    /// <summary>
    /// Stays null on any platform other than Android, which is what each wrapper below checks
    /// before calling into Java.
    /// </summary>
    private AndroidJavaClass adBridgeClass;

    public static AndroidAdBridge Instance { get; private set; }

    /// <summary>
    /// One map per native event, keyed by view id; each id holds a single action, and registering
    /// again replaces it.
    /// </summary>
    private Dictionary<int, Action> adLoadedActions;
    private Dictionary<int, Action> adRewardedActions;
    private Dictionary<int, Action> adClickedActions;
    private Dictionary<int, Action> adClosedActions;
    private Dictionary<int, Action> adFailureActions;

    private void Awake()
    {
        // Assigned first so the close handlers registered below, which call
        // AndroidAdBridge.Instance when they fire, find this bridge.
        Instance = this;
        // The dictionaries must exist before RegisterAllAdCallbacks, which writes into them at the
        // end of Awake.
        adLoadedActions = new Dictionary<int, Action>();
        adRewardedActions = new Dictionary<int, Action>();
        adClickedActions = new Dictionary<int, Action>();
        adClosedActions = new Dictionary<int, Action>();
        adFailureActions = new Dictionary<int, Action>();

        if (Application.platform == RuntimePlatform.Android)
        {
            adBridgeClass = new AndroidJavaClass("com.fortune.sim.game.cash.adbridge.UnityAdBridge");
        }

        VideoController.Instance.Setup();

        // Fills all five dictionaries with one handler per placement; without it the On* methods
        // find no callback and ignore every event.
        AppHintRewardAd.RegisterAllAdCallbacks(this);
    }

    public void LoadAd(int viewId)
    {
        if (adBridgeClass != null)
        {
            adBridgeClass.CallStatic("loadAd", viewId);
        }
    }

    public void ShowAd(int viewId)
    {
        if (adBridgeClass != null)
        {
            adBridgeClass.CallStatic("showAd", viewId);
        }
    }

    /// <summary>
    /// Asks the Java side synchronously; off Android the answer is always false, so callers treat
    /// the ad as not ready.
    /// </summary>
    public bool IsAdLoaded(int viewId)
    {
        if (adBridgeClass != null)
        {
            return adBridgeClass.CallStatic<bool>("isAdLoaded", viewId);
        }
        return false;
    }

    public bool IsAdLoadedWhenShow(int viewId)
    {
        if (adBridgeClass != null)
        {
            return adBridgeClass.CallStatic<bool>("isAdLoadedWhenShow", viewId);
        }
        return false;
    }

    public void logMsg(string msg)
    {
        if (adBridgeClass != null)
        {
            adBridgeClass.CallStatic("logMsg", msg);
        }
    }

    /// <summary>
    /// Read by the close handler in AppHintRewardAd to decide whether to request a new ad right
    /// after one closes.
    /// </summary>
    public bool IsLoadAdOnVideoClose(int viewId)
    {
        if (adBridgeClass != null)
        {
            return adBridgeClass.CallStatic<bool>("isLoadAdOnVideoClose", viewId);
        }
        return false;
    }

    /// <summary>
    /// Returns the Java side's string unchanged, or null when no Java class is open, so callers
    /// must handle null.
    /// </summary>
    public string GetTransferFlowAds()
    {
        if (adBridgeClass != null)
        {
            return adBridgeClass.CallStatic<string>("getTransferFlowAds");
        }

        return null;
    }

    public void PauseRecord()
    {
        if (!Reg.videoRecordStatus) return;
    }

    public void ResumeRecord()
    {
        if (!Reg.videoRecordStatus) return;
    }

    public void StopRecord()
    {
        if (!Reg.videoRecordStatus) return;
    }

    /// <summary>
    /// The id arrives as text, so a string that is not an integer makes int.Parse throw before any
    /// lookup; a parsed id with no registered action is silently ignored, e.g. "5" runs
    /// adLoadedActions[5] only if that key exists.
    /// </summary>
    public void OnAdLoaded(string viewIdString)
    {
        int viewId = int.Parse(viewIdString);
        Action callback = adLoadedActions.ContainsKey(viewId) ? adLoadedActions[viewId] : null;
        if (callback != null)
        {
            callback();
        }
    }

    public void OnAdRewarded(string viewIdString)
    {
        int viewId = int.Parse(viewIdString);
        Action callback = adRewardedActions.ContainsKey(viewId) ? adRewardedActions[viewId] : null;
        if (callback != null)
        {
            callback();
        }
    }

    public void OnAdClicked(string viewIdString)
    {
        int viewId = int.Parse(viewIdString);
        Action callback = adClickedActions.ContainsKey(viewId) ? adClickedActions[viewId] : null;
        if (callback != null)
        {
            callback();
        }
    }

    public void OnAdClosed(string viewIdString)
    {
        int viewId = int.Parse(viewIdString);
        Action callback = adClosedActions.ContainsKey(viewId) ? adClosedActions[viewId] : null;
        if (callback != null)
        {
            callback();
        }
    }

    public void OnAdFailure(string viewIdString)
    {
        int viewId = int.Parse(viewIdString);
        Action callback = adFailureActions.ContainsKey(viewId) ? adFailureActions[viewId] : null;
        if (callback != null)
        {
            callback();
        }
    }

    public void OnVideoShown()
    {
    }

    public void OnVideoClosed()
    {

    }

    /// <summary>
    /// Overwrites any action already stored for viewId, so only the last registration for an id is
    /// kept.
    /// </summary>
    public void RegisterAdLoaded(int viewId, Action callback)
    {
        adLoadedActions[viewId] = callback;
    }

    public void RegisterAdRewarded(int viewId, Action callback)
    {
        adRewardedActions[viewId] = callback;
    }

    public void RegisterAdClicked(int viewId, Action callback)
    {
        adClickedActions[viewId] = callback;
    }

    public void RegisterAdClosed(int viewId, Action callback)
    {
        adClosedActions[viewId] = callback;
    }

    public void RegisterAdFailure(int viewId, Action callback)
    {
        adFailureActions[viewId] = callback;
    }

    public void OnReUpdate()
    {
        PlatformUtils.getConfigString(1);
    }

    /// <summary>
    /// Forwards the native upload notice to game listeners as a video_uploaded event on the shared
    /// dispatcher.
    /// </summary>
    public void OnVideoUploaded()
    {
        Reg.EventDispatcher.DispatchEvent(new AppEvent("video_uploaded"));
    }
}
