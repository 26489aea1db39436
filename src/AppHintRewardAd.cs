/*
 * Gives each rewarded-ad placement a fixed object holding its view id and five assignable
 * handlers, and links those objects to AndroidAdBridge. The static constructor creates every
 * instance on first use of the class, and RegisterAllAdCallbacks, called from the bridge's Awake,
 * stores one wrapper lambda per event and instance in the bridge's dictionaries. Because the
 * lambdas read the On* properties when an event fires, game code can set or change handlers at any
 * time after registration. The instance methods forward load, show and readiness checks through
 * AndroidAdBridge.Instance.
 */
using System;


public class AppHintRewardAd
{
    /// <summary>
    /// The view ids passed to native code come from AdViewIDConstants. They are not contiguous and
    /// must stay unique.
    /// </summary>
    static AppHintRewardAd()
    {
        // Each id keys the bridge's dictionaries, so if two placements shared an id, the one
        // registered later in RegisterAllAdCallbacks would receive both placements' events.
        LoginReward = new AppHintRewardAd(AdViewIDConstants.LoginReward);
        Double = new AppHintRewardAd(AdViewIDConstants.Double);
        GetInk = new AppHintRewardAd(AdViewIDConstants.GetInk);
        GiftInk = new AppHintRewardAd(AdViewIDConstants.GiftInk);
        Hint = new AppHintRewardAd(AdViewIDConstants.Hint);
        SupplyInk = new AppHintRewardAd(AdViewIDConstants.SupplyInk);
        ChallengeMode = new AppHintRewardAd(AdViewIDConstants.Challenge);
        InkBottlesShop = new AppHintRewardAd(AdViewIDConstants.InkBottlesShop);
        LuckySpin = new AppHintRewardAd(AdViewIDConstants.LuckySpin);
        ChapterReward = new AppHintRewardAd(AdViewIDConstants.ChapterReward);
        Hint3Fail = new AppHintRewardAd(AdViewIDConstants.Hint3Fail);
        ChallengeContinue = new AppHintRewardAd(AdViewIDConstants.ChallengesContinue);
        ChallengeContinue2 = new AppHintRewardAd(AdViewIDConstants.ChallengesContinue2);
        ChallengeReward = new AppHintRewardAd(AdViewIDConstants.ChallengeReward);
        PlayingFreeCoins = new AppHintRewardAd(AdViewIDConstants.PlayingFreeCoins);
        WatchCommunity = new AppHintRewardAd(AdViewIDConstants.WatchCommunity);
        NoAds = new AppHintRewardAd(AdViewIDConstants.NoAds);
        FloatLuckySpin = new AppHintRewardAd(AdViewIDConstants.FloatLuckySpin);
        FreeCoins = new AppHintRewardAd(AdViewIDConstants.FreeCoins);
        FloatHint = new AppHintRewardAd(AdViewIDConstants.FloatHint);
        Boost = new AppHintRewardAd(AdViewIDConstants.Boost);
        FloatPig = new AppHintRewardAd(AdViewIDConstants.FloatPig);
        TopHint = new AppHintRewardAd(AdViewIDConstants.TopHint);
        ScratchCard = new AppHintRewardAd(AdViewIDConstants.ScratchCard);
        SkipLevel = new AppHintRewardAd(AdViewIDConstants.SkipLevel);

    }

    /// <summary>
    /// Public, so more placements can be built, but only the instances listed in
    /// RegisterAllAdCallbacks get their events routed to them.
    /// </summary>
    public AppHintRewardAd(int viewId)
    {
        ViewId = viewId;
    }

    public static AppHintRewardAd LoginReward { get; private set; }

    public static AppHintRewardAd Double { get; private set; }

    public static AppHintRewardAd GetInk { get; private set; }

    public static AppHintRewardAd GiftInk { get; private set; }

    public static AppHintRewardAd Hint { get; private set; }

    public static AppHintRewardAd SupplyInk { get; private set; }

    public static AppHintRewardAd ChallengeMode { get; private set; }

    public static AppHintRewardAd InkBottlesShop { get; private set; }

    public static AppHintRewardAd LuckySpin { get; private set; }

    public static AppHintRewardAd ChapterReward { get; private set; }

    public static AppHintRewardAd Hint3Fail { get; private set; }

    public static AppHintRewardAd ChallengeContinue { get; private set; }
    public static AppHintRewardAd ChallengeContinue2 { get; private set; }

    public static AppHintRewardAd ChallengeReward { get; private set; }

    public static AppHintRewardAd PlayingFreeCoins { get; private set; }

    public static AppHintRewardAd WatchCommunity { get; private set; }

    public static AppHintRewardAd NoAds { get; private set; }

    public static AppHintRewardAd FloatLuckySpin { get; private set; }


    public static AppHintRewardAd FreeCoins { get; private set; }


    public static AppHintRewardAd FloatHint { get; private set; }


    public static AppHintRewardAd Boost { get; private set; }


    public static AppHintRewardAd FloatPig { get; private set; }


    public static AppHintRewardAd TopHint { get; private set; }

    public static AppHintRewardAd ScratchCard { get; private set; }

    public static AppHintRewardAd SkipLevel { get; private set; }

    /// <summary>
    /// Null until game code assigns them; the registered wrappers skip a null handler instead of
    /// throwing.
    /// </summary>
    public Action OnVideoLoaded { get; set; }
    public Action OnVideoRewarded { get; set; }

    public Action OnVideoClosed { get; set; }

    public Action OnVideoClicked { get; set; }

    public Action OnVideoFailure { get; set; }

    /// <summary>
    /// Fixed at construction; it is both the key for this placement's callbacks and the argument
    /// passed to every bridge call.
    /// </summary>
    public int ViewId { get; private set; }

    public static void RegisterAllAdCallbacks(AndroidAdBridge adBridge)
    {
        // This array must name every static placement; one left out here would never receive
        // loaded, rewarded, clicked, closed or failure events.
        AppHintRewardAd[] allAds = new AppHintRewardAd[]
		{LoginReward, Double ,GetInk ,GiftInk ,Hint ,SupplyInk ,ChallengeMode ,InkBottlesShop, LuckySpin ,
ChapterReward, Hint3Fail,ChallengeContinue,ChallengeContinue2, ChallengeReward ,PlayingFreeCoins, WatchCommunity, NoAds, FloatLuckySpin, FreeCoins, FloatHint, Boost, FloatPig, TopHint, ScratchCard, SkipLevel};

        foreach (AppHintRewardAd ad in allAds)
        {
            ad.RegisterCallbacks(adBridge);
        }
    }

    /// <summary>
    /// Registers closures rather than the handlers themselves, so a handler assigned after
    /// registration is still picked up when the event fires.
    /// </summary>
    void RegisterCallbacks(AndroidAdBridge adBridge)
    {
        adBridge.RegisterAdLoaded(ViewId, () =>
        {
            if (OnVideoLoaded != null)
            {
                OnVideoLoaded();
            }
        });

        adBridge.RegisterAdRewarded(ViewId, () =>
        {
            if (OnVideoRewarded != null)
            {
                OnVideoRewarded();
            }
        });

        adBridge.RegisterAdClicked(ViewId, () =>
        {
            if (OnVideoClicked != null)
            {
                OnVideoClicked();
            }
        });

        adBridge.RegisterAdFailure(ViewId, () =>
        {
            if (OnVideoFailure != null)
            {
                OnVideoFailure();
            }
        });

        // The native side is asked whether to preload the next ad for this id only after the
        // game's close handler has returned, so the reload request always follows the handler.
        adBridge.RegisterAdClosed(ViewId, () =>
        {
            if (OnVideoClosed != null)
            {
                OnVideoClosed();
            }
            if (AndroidAdBridge.Instance.IsLoadAdOnVideoClose(ViewId))
            {
                adBridge.LoadAd(ViewId);
            }
        });
    }

    /// <summary>
    /// These wrappers go through AndroidAdBridge.Instance, so calling them before the bridge's
    /// Awake has run throws a null reference.
    /// </summary>
    public void LoadAd()
    {
        AndroidAdBridge.Instance.LoadAd(ViewId);
    }

    public bool IsLoaded()
    {
        return AndroidAdBridge.Instance.IsAdLoaded(ViewId);
    }

    public bool IsLoadedWhenShow()
    {
        return AndroidAdBridge.Instance.IsAdLoadedWhenShow(ViewId);
    }

    public void ShowAd()
    {
        AndroidAdBridge.Instance.ShowAd(ViewId);
    }

}
