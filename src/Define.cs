using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Ad placement IDs used to tag each ad request. These numbers are values sent elsewhere, so they
/// must not be renumbered.
/// </summary>
public static class AdViewIDConstants
{
    /// <summary>
    ///rewarded video ad :show video ad watch or not get the reward? ;close:get no reward
    /// </summary>
    public const int Win = 2;

    /// <summary>
    /// watch video ad :get 5 ink
    /// </summary>
    public const int GetInk = 3;

    /// <summary>
    /// watch video ad :get 5 ink
    /// </summary>
    public const int GiftInk = 4;

    /// <summary>
    /// watch video ad :get 1 hint
    /// </summary>
    public const int Hint = 5;

    /// <summary>
    /// rewarded video in pass scene :get 5 ink.
    /// </summary>
    public const int SupplyInk = 6;

    /// <summary>
    /// watch video Ad :get double coins
    /// </summary>
    public const int Double = 7;

    /// <summary>
    /// Challenge token ad :get 1 Challenge token
    /// </summary>
    public const int Challenge = 8;

    /// <summary>
    /// Spin get test
    /// </summary>
    public const int LuckySpin = 10;

    /// <summary>
    /// chapter 
    /// </summary>
    public const int ChapterReward = 11;

    /// <summary>
    /// hint 3 failed 
    /// </summary>
    public const int Hint3Fail = 12;

    /// <summary>
    /// Challenges_continue
    /// </summary>
    public const int ChallengesContinue = 13;

    /// <summary>
    /// Playing_success
    /// </summary>
    public const int PlayingFreeCoins = 14;

    /// <summary>
    /// Admob
    /// </summary>
    public const int Admob = 15;

    /// <summary>
    /// Challenge_success
    /// </summary>
    public const int ChallengeReward = 16;

    /// <summary>
    /// 皮肤试玩
    /// </summary>
    public const int WatchCommunity = 17;

    /// <summary>
    /// Challenge直接进入
    /// </summary>
    public const int ChallengeInterstialAd = 18;

    /// <summary>
    /// normal mode 继续第二次
    /// </summary>
    public const int ChallengesContinue2 = 19;

    /// <summary>
    /// 购买no ad
    /// </summary>
    public const int NoAds = 20;

    /// <summary>
    /// InkBottlesShop
    /// </summary>
    public const int InkBottlesShop = 21;

    public const int FloatLuckySpin = 22;

    public const int FreeCoins = 23;

    public const int FloatHint = 24;

    public const int LoginReward = 27;

    public const int FloatPig = 28;

    public const int Boost = 29;

    public const int TopHint = 30;

    public const int ScratchCard = 31;

    public const int SkipLevel = 32;

}


/// <summary>
/// Analytics event names and parameter values. Renaming one splits the reported data.
/// </summary>
public static class FireBaseEventName
{
    public const string EVENT_LEVEL_FINISH_TEST = "lf";
    //底层行为
    public const string EVENT_USER_BEHAVIOR = "user_behavior";

    public const string PARAMS_CLICK_PURCHASE = "click_purchase";
    public const string PARAMS_PAY_SUCCESS = "pay_success";
    public const string PARAMS_CLICK_AD_NEXT = "click_ad_next";
    public const string PARAMS_LEVEL_UNDONE = "level_undone";
    public const string PARAMS_HINT_PLAY = "hint_play";
    public const string PARAMS_BOOST = "boost_btn";
    
    public const string PARAMS_UPGRADE_ITEM = "upgrade_item";
    public const string PARAMS_UPGRADE_STICKMAN = "upgrade_stickman";
    public const string PARAMS_NEXT_STAGE = "next_stage";

    //Skip from winScene
    public const string PARAMS_SKIP_SHOW = "skip_show";
    public const string PARAMS_SKIP_CLICK = "skip_click";

    //Float Pig in Home
    public const string PARAMS_FLOAT_PIG_SHOW = "float_pig_show";
    public const string PARAMS_FLOAT_PIG_CLICK = "float_pig_click";
}


public static class FireBaseParamsName
{
    public const string PARAMS_LEVEL_NAME = "level_name";

    public const string PARAMS_INK_USED = "ink_used";
    public const string PARAMS_LINE_LENGTH = "line_length";

    //Pass
    public const string PARAMS_TOTAL_INK_USED = "total_ink_used";
    public const string PARAMS_RETRY_TIMES = "retry_times";

    public const string PARAMS_COIN_VOLUME = "coin_volume";
    public const string PARAMS_STAR_LEVEL = "star_level";
    public const string PARAMS_USE_HINT_COUNT = "use_hint_count";

    //pass_challenge_success  
    public const string PARAMS_PASS_COUNT = "pass_count";
    public const string PARAMS_PASS_TOTAL_INK = "pass_total_ink";
    public const string PARAMS_SCORE = "score";
    public const string PARAMS_REWARD_TYPE = "reward_type";

    //Win
    public const string PARAMS_LEVEL_CONSUME_NTIME = "consume_time";  

    //property upgrade
    public const string PARAMS_ITEM_UPGRADE_LEVEL = "item_upgrade_level";  
    public const string PARAMS_STICKMAN_UPGRADE_LEVEL = "stickman_upgrade_level";  
    public const string PARAMS_STAGE_LEVEL = "stage_level";  
    public const string PARAMS_MAX_PASSED_LEVEL = "max_passed_level";

    //ad
    public const string PARAMS_ORDER_ID = "order_id";
    public const string PARAMS_VIEW_ID = "view_id";

    //Skip page
    public const string PARAMS_SKIP_FREE = "skip_free";

    //click
    public const string PARAMS_PAGE = "page";
    public const string PARAMS_CLICK_NAME = "click_name";

    //level_info

    //hint_test
    public const string PARAMS_LEVEL_INFO = "level_info";
    public const string PARAMS_HINT_TEST = "hint_test";
}

public static class PageName
{
    public const string PAGE_HOME = "home";
    public const string PAGE_GAME = "game";
    public const string PAGE_WIN = "win";
    public const string PAGE_CONTINUE = "continue";
    public const string PAGE_CHALLENGE = "cl";
    public const string PAGE_CHALLENGE_CONTINUE = "cl_continue";

    public const string PAGE_PAUSE = "pause";
    public const string PAGE_CL_PAUSE = "cl_pause";
}

public static class PageEventName
{
    /// Page name
    /// home
    /// game
    /// win
    /// continue
    /// pause
    /// 
    /// Evnet name
    /// tap_start
    /// challenge_entry
    /// shop
    /// coin_shop
    /// no_ads
    /// coin_gift
    /// setting
    /// skip 
    /// pause
    /// record_on
    /// record_off
    /// hint 
    /// retry
    /// back
    /// next
    /// reward_btn
    ///rateus
    /// 
    /// Win
    /// back
    /// more_solution
    /// upload_video
    /// play_back
    /// 
    /// Continue
    /// continue
    /// watch_video 
    /// continue_video
    /// continue_no_thxs
    /// 
    /// CL
    /// pass_video 
    ///level
    ///pause
    ///pause_play 
    ///pause_close
    ///back_home 
    ///ring_on 
    ///ring_off 
    ///replay


    public const string EVENT_TAP_START = "tap_start";//(ok)
    public const string EVENT_CHALLENGE = "challenge_entry";
    public const string EVENT_SHOP = "shop";
    public const string EVENT_COIN_SHOP = "coin_shop";
    public const string EVENT_NO_ADS = "no_ads";
    public const string EVENT_COIN_GIFT = "coin_gift";
    public const string EVENT_SETTING = "setting";
    public const string EVENT_SKIP = "skip";
    public const string EVENT_PAUSE = "pause";
    public const string EVENT_RECORD_ON = "record_on";
    public const string EVENT_RECORD_OFF = "record_off";
    public const string EVENT_HINT = "hint";
    public const string EVENT_RETRY = "retry";
    public const string EVENT_BACK = "back";
    public const string EVENT_NEXT = "next";

    public const string EVENT_REWARD_BTN = "reward_btn";
    public const string EVENT_RATEUS = "rateus";


    public const string EVENT_WIN_CHALLENGE = "win_challenge";
    public const string EVENT_WIN_SUPER_BUNDLE = "win_super_bundle";

    public const string EVENT_MORE_SOLUTION = "more_solution";
    public const string EVENT_UPLOAD_VIDEO = "upload_video";
    public const string EVENT_PLAY_BACK = "play_back";

    public const string EVENT_WATCH_VIDEO = "watch_video";
    public const string EVENT_CONTINUE_VIDEO = "continue_video";
    public const string EVENT_CONTINUE_NO_THXS = "continue_no_thxs";

    public const string EVENT_LEVEL = "level";
    public const string EVENT_PAUSE_PLAY = "pause_play";//not use
    public const string EVENT_BACK_HOME = "back_home";
    public const string EVENT_RING_ON = "ring_on"; 
    public const string EVENT_RING_OFF = "ring_off"; 
    public const string EVENT_CLOSE = "pause_close";
    public const string EVENT_BACK_CHALLENGE = "back_challenge";  

    public const string EVENT_ERASER = "earser";
    public const string EVENT_BACK_NORAML = "back_normal";
    public const string EVENT_YES = "yes";
    public const string EVENT_NO = "no";

}
public enum IslandUpgradeItemType
{
    Tree,
    Boat,
    Man,
    House,
    Lighthouse
}

public enum IslandShopItemState
{
    Unlocked, //已经购买
    /// <summary>
    /// Bought once before but not owned now. Buying it again costs 20% of the diamonds.
    /// </summary>
    ToBeUnlocked,  //曾经购买过，当前未获得，再次购买扣20%钻石
    Locked //锁定
}

public enum ParticleMoveType
{
    LeftUp,
    Circle
}



public enum InkColorType
{
    Black = 0,      //On
    Red = 1,        //On
    Blue = 2,
    Orange = 3,
    Green = 4,
    Purple = 5,     //On

    /// <summary>
    /// Range markers that alias Black and Purple so that code can loop over the colors. Adding a
    /// color after Purple means moving InkColorTypeEnd.
    /// </summary>
    InkColorTypeStart = Black,
    InkColorTypeEnd = Purple,
}

internal enum GameBoardState
{
    NotReady,
    Ready,
    Paused,
    GameOver,
}

public enum BoardCellType
{
    Blank,
    Obstacle,
    Player,
    Enemy,
    FinalBoss,
    Danger,
    OneTimeTrap
}

public enum Direction
{
    NONE,
    UP,
    DOWN,
    LEFT,
    RIGHT
}

public enum GiftType
{
    None,

    // Gift
    Coin_50_100,
    Coin_50_200,
    Coin_100_150,
    Coin_100_200,
    Coin_200_300,
    Coin_300_500,
    Coin_400_600,
    Coin_800_1200,

    // Spin get
    Coin_100,
    Coin_50,
    Coin_150,
    Coin_250,
    Coin_300,
    Coin_500,
    Coin_240,
    Coin_200,

    SpinReward,

    // Finish100chapter
    SpinReward_Box,
    Ball,
    EffectBall,
    Skin,
    Hint,
    InkColor,
    ScratchCard,
    Ball_RandomCoin,
    Ink_RandomCoin,
    Stickman,

    DoubleCoins,

    //Shop
    Boost1,
    Boost2,

    NoAd
}

public enum BallType
{ // your custom enumeration 
    Ball1,
    Ball2,
    Ball3,
    Ball4,
    Ball5,
    Ball6,
    Ball7,
    Ball8,
    Ball9,
    Ball10,
    Ball11,
    Ball12,
    Ball13,
    Ball14,
    Ball15,
    Ball16,
    Ball17,
    Ball18,
    Ball19,
    Ball20,
    Ball21,
    Ball22,
    Ball23,
    Ball,
    Ball_Fire,
    Ball_Fire_Purple,

    /// <summary>
    /// These aliases share values with Ball1 and Ball_Fire_Purple. Enum.GetNames lists them as
    /// extra names.
    /// </summary>
    BallTypeStart = Ball1,
    BallTypeEnd = Ball_Fire_Purple,
};

public enum GestureEnum
{
    DOWN,
    MOVING,
    RELEASE
}
