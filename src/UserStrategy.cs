/*
 * Holds the game's static feature-gating rules: which hints, guides, floating rewards, bundles and
 * ads appear, decided from GameRecord's current and max passed level, SceneNavigator's challenge
 * flag and counters kept in PlayerPrefs and CPlayerPrefs. Several query and record methods share a
 * storage key: GetRemainingVisitCommunityCount and VisitCommunity, ShouldShowHintHand and
 * SetHintHandShown, IsDoubleCoinsFuncEnable and SetDoubleCoinsFuncEnable, IsShowFreeFloatPig and
 * RecordShowFreeFloatPigTime, and IsShowRateGuide and RecordRateBtnClicked. The query reads what
 * the record call wrote. The static constructor runs Launch the first time the type is used, so
 * the persisted launch count grows once per process.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using SimpleJSON;
#pragma warning disable 618

public class UserStrategy
{
	private const int CHALLENGE_UNLOCKED_LEVLES = 60;
    /// <summary>
    /// Written only by Launch, so it holds this session's launch number, starting at 1.
    /// </summary>
    private static int launchCount;
	private const string PREF_KEY_LAUNCH_COUNT	= "us_launch_count";
	private const string PREF_KEY_FIRST_LAUNCH_TIME	= "us_first_launch_time";
	private const string PREF_KEY_FIRST_LOAD_SCREENSHOT_IMAGE	=  "first_load_screenshot_image";
	private const string PREF_KEY_VISIT_COMMUNITY_COUNT	= "us_visit_community_count";
	private const string PREF_KEY_VISIT_COMMUNITY_TIME	= "us_visit_community_time";
	private const string PREF_KEY_SHOW_HINT_GUIDE_TIME	= "us_show_hint_guide_time";
	
	public const string PREF_KEY_RATE_BTN_CLICKED = "rate_btn_clicked";
	
	/// <summary>
	/// Runs at most once per process, on first use of any member. A separate call to Launch would
	/// count a second launch for the same session.
	/// </summary>
	static UserStrategy()
	{
		Launch ();
	}
	
	public static bool IsFirstLaunch()
	{
		return launchCount <= 1;
	}
	
	public static void Launch()
	{
		// GetInt returns 0 for a missing key, so the very first run gives 1. Only that run stores
		// the first-launch time.
		launchCount = PlayerPrefs.GetInt (PREF_KEY_LAUNCH_COUNT) + 1;
		if (launchCount == 1) {
			PlayerPrefs.SetString (PREF_KEY_FIRST_LAUNCH_TIME, System.DateTime.Now.Ticks.ToString());
		}
		
		PlayerPrefs.SetInt (PREF_KEY_LAUNCH_COUNT, launchCount);
		PlayerPrefs.Save ();
	}

	public static DateTime GetFirstLaunchTime()
	{
		// The time is stored as DateTime.Now ticks in string form. If no value is stored, the
		// current time is returned instead of a stored one.
		string firstLaunchTimeString = PlayerPrefs.GetString (PREF_KEY_FIRST_LAUNCH_TIME);
		if (string.IsNullOrEmpty (firstLaunchTimeString)) {
			return System.DateTime.Now;
		}

		// Convert.ToInt64 throws on a stored string that is not numeric.
		long firstLaunchTime = System.Convert.ToInt64 (firstLaunchTimeString);
		return new System.DateTime (firstLaunchTime);
	}

	public static void SetFreeInkGot(bool isGot)
	{
		// Stored as 1 or 0. IsFreeInkGot treats only 1 as true, with 0 as the default.
		CPlayerPrefs.SetInt("free_ink", isGot ? 1 : 0);
	}

	public static bool IsFreeInkGot()
	{
		return CPlayerPrefs.GetInt("free_ink", 0) == 1;
	}

	public static void RecordUseGiftInkCount()
	{
		// Read, increment and write back, with no Save call here, unlike the PlayerPrefs writers
		// in this class.
		int useGiftInkCount = CPlayerPrefs.GetInt("use_gift_ink_count", 0);
		useGiftInkCount++;
		CPlayerPrefs.SetInt("use_gift_ink_count", useGiftInkCount);
	}

	public static void RecordLastAddGiftInkTime()
	{
		CPlayerPrefs.SetInt("last_get_gift_ink_time", TimeUtil.GetCurentUnixTimeStamp());
	}
    
    public static bool IsChallengeUnlocked()
    {
        return true;
    }

	/// <summary>
	/// Three community visits are allowed. The count resets when TimeUtil.IsLater says the stored
	/// visit time is behind now. This read leaves the stored count as it is; VisitCommunity starts it
	/// again on a later day.
	/// </summary>
	public static int GetRemainingVisitCommunityCount()
	{
		int totalVisitCount = 3;
		int visitedCount = PlayerPrefs.GetInt (PREF_KEY_VISIT_COMMUNITY_COUNT, 0);
		if (PlayerPrefs.HasKey (PREF_KEY_VISIT_COMMUNITY_TIME)) {
			int lastVisitTime = PlayerPrefs.GetInt(PREF_KEY_VISIT_COMMUNITY_TIME);
			int now = TimeUtil.GetCurentUnixTimeStamp();
			if(TimeUtil.IsLater(now, lastVisitTime)) {
				visitedCount = 0;
			}
		}
		
		// The result is clamped so it never goes negative. For example, 2 visits today leaves 1,
		// and 5 stored visits leave 0.
		return visitedCount >= totalVisitCount ? 0 : totalVisitCount - visitedCount;
	}
	
	public static void VisitCommunity()
	{
		int curTime = TimeUtil.GetCurentUnixTimeStamp ();
		
		// A visit on a later day than the stored visit time starts the count again, as
		// GetRemainingVisitCommunityCount reads it.
		int visitedCount = PlayerPrefs.GetInt (PREF_KEY_VISIT_COMMUNITY_COUNT, 0);
		if (PlayerPrefs.HasKey (PREF_KEY_VISIT_COMMUNITY_TIME)
			&& TimeUtil.IsLater (curTime, PlayerPrefs.GetInt (PREF_KEY_VISIT_COMMUNITY_TIME))) {
			visitedCount = 0;
		}
		// Each visit becomes the new reference time for the later-day check. VisitCommunity does
		// not look at the remaining count, so callers check GetRemainingVisitCommunityCount first.
		// The stored count can pass 3.
		PlayerPrefs.SetInt (PREF_KEY_VISIT_COMMUNITY_TIME, curTime);
		PlayerPrefs.SetInt (PREF_KEY_VISIT_COMMUNITY_COUNT, visitedCount + 1);
		PlayerPrefs.Save ();
	}
	
	public static int CalculateAnimCoins(int coins)
	{
		// Integer division, then the result is held between 3 and 20. For example, 100 coins gives
		// 2, raised to 3. 600 coins gives 12. 5000 coins gives 100, cut to 20.
		return Mathf.Max(Mathf.Min(coins/50,20), 3);
	}

	public static bool IsFirstLoadScreenImage()
	{
		// A missing key reads as 0, so this stays true until RecordIsNotFirstLoadScreenImage
		// writes 1.
		return PlayerPrefs.GetInt (PREF_KEY_FIRST_LOAD_SCREENSHOT_IMAGE, 0) == 0;
	}

	public static void RecordIsNotFirstLoadScreenImage()
	{
		PlayerPrefs.SetInt (PREF_KEY_FIRST_LOAD_SCREENSHOT_IMAGE, 1);
		PlayerPrefs.Save ();
	}
	
	public static bool IsSuperiorBundleCoinEnabel()
	{
		int claimCoinsTime = CPlayerPrefs.GetLastRewardCoinGotTime();
		// claimCoinsTime > 0 requires that a reward-coin claim has been stored. Without one, the
		// bundle is not enabled even when unlocked.
		return PlatformUtils.IsSuperiorBundleUnlocked()
			&& claimCoinsTime > 0
			&& TimeUtil.IsLater(TimeUtil.GetCurentUnixTimeStamp(), claimCoinsTime);
	}

	public static int GetChallengeCoinReward(int levelInChapter)
	{
		int ret = 0;
		// Positions 1 to 5 map to 0, 6, 12, 20 and 30 coins. Any other value falls through and
		// returns 0.
		switch(levelInChapter) {
		case 1:
			ret = 0;
			break;
		case 2:
			ret = 6;
			break;
		case 3:
			ret = 12;
			break;
		case 4:
			ret = 20;
			break;
		case 5:
			ret = 30;
			break;
		}

		return ret;
	}

	public static bool IsFloatHintFree()
	{
		// IsFloatHintFree and IsHintFree test the same condition: a non-tutorial level up to 20,
		// outside challenge mode.
		return !IsTutorialLevel (GameRecord.CurrentLevel) && !SceneNavigator.mIsChallenge
				&& GameRecord.CurrentLevel <= 20;
	}

	public static bool IsHintFree()
	{
		return !IsTutorialLevel (GameRecord.CurrentLevel) && !SceneNavigator.mIsChallenge
			&& GameRecord.CurrentLevel <= 20;
	}

	public static bool IsHintDirectlyUse()
	{
		// IsHintDirectlyUseEnable returns true, so this currently gives the same result as
		// IsHintFree.
		return !IsTutorialLevel (GameRecord.CurrentLevel) && !SceneNavigator.mIsChallenge
				&& GameRecord.CurrentLevel <= 20
				&& IsHintDirectlyUseEnable ();
	}

	public static bool IsHintDirectlyUseEnable()
	{
		return true;
	}

	public static bool IsTutorialLevel(int level)
	{
		// The level is first mapped through GetRealLevelId, so the fixed id list is compared with
		// the mapped id, not the displayed level.
		int realLevel = GameRecord.GetRealLevelId (level);
		if (realLevel == 141
			|| realLevel == 142
			|| realLevel == 143
			|| realLevel == 41
			|| realLevel == 51
			|| realLevel == 537
			|| realLevel == 557) {
			return true;
		}

		return false;
	}

	public static bool ShouldShowFloatHintOrHintDialog(int currentLevel) 
	{
		// The tutorial check and id use GameRecord.CurrentLevel. The two retry values are looked
		// up for the currentLevel argument.
		if (IsTutorialLevel (GameRecord.CurrentLevel) || SceneNavigator.mIsChallenge) {
			return false;
		}
		
		int id = GameRecord.CurrentLevel;
		int pos = UserBehaviour.Instance.GetRandomRetryIntervalForShowHint(currentLevel);
		int times = UserBehaviour.Instance.GetRetryCountForShowHint(currentLevel);
		
		// && binds tighter than ||. For id ≤ 20 this is true at retries 1, 3, 5 and so on. For id
		// > 20 with pos 4, it is true at retries 4, 6, 8 and so on. Zero retries never qualify.
		return (id <= 20 && times >= 1 && (times - 1)%2 == 0 || id > 20 && times >= pos && (times - pos)%2 == 0);
	}

	public static bool ShouldShowFloatLuckySpin(int currentLevel)
	{
		if (IsTutorialLevel (GameRecord.CurrentLevel) || SceneNavigator.mIsChallenge) {
			return false;
		}
		
		int id = GameRecord.CurrentLevel;
		int pos = UserBehaviour.Instance.GetRandomRetryIntervalForShowHint(currentLevel);
		int times = UserBehaviour.Instance.GetRetryCountForShowHint(currentLevel);

		// With pos 4, retry 2 onward qualifies. It also needs level > 10, fewer than 200 coins and
		// the spin button not already shown.
		return (id > 10 && GameRecord.CoinsVolume < 200 && !UserBehaviour.Instance.IsSpinButtonShow()
				&& times >= pos - 2);
	}
	
	public static bool ShouldShowHintHand(int level)
	{
		// The hand is limited to levels 2 through 30. Five real ids are excluded even within that
		// range.
		if (level < 2) {
			return false;
		}

		int currentRealLeveId = GameRecord.GetRealLevelId (level);
		if (currentRealLeveId == 141 
			|| currentRealLeveId == 142 
			|| currentRealLeveId == 143 
			|| currentRealLeveId == 41
			|| currentRealLeveId == 51) {
			return false;
		}

		if (level > 30) {
			return false;
		}
		
		// No stamp means the hand was never shown, so it may show now.
		if (!UnityEngine.PlayerPrefs.HasKey(PREF_KEY_SHOW_HINT_GUIDE_TIME)) {
			return true;
		} else {
			int lastShownTime = UnityEngine.PlayerPrefs.GetInt(PREF_KEY_SHOW_HINT_GUIDE_TIME);
			DateTime time = TimeUtil.UnixTimeStampToDateTime(lastShownTime);
			// Throttled to once per 5 minutes. The stamp is written by SetHintHandShown, so that
			// must be called when the hand is displayed, or this keeps returning true.
			if((DateTime.Now - time).TotalMinutes >= 5) {
				return true;
			} else {
				return false;
			}
		}
	}
	
	public static void SetHintHandShown()
	{
		int curTime = TimeUtil.GetCurentUnixTimeStamp ();
		UnityEngine.PlayerPrefs.SetInt (PREF_KEY_SHOW_HINT_GUIDE_TIME, curTime);
		UnityEngine.PlayerPrefs.Save ();
	}

	public static bool ShouldShowCommunity()
	{
		return !SceneNavigator.mIsChallenge && GameRecord.CurrentLevel > 6;  
	}

	public static bool ShouldShowLevelHintBtn()
	{
		return !SceneNavigator.mIsChallenge && !IsTutorialLevel (GameRecord.CurrentLevel)
				&& GameRecord.CurrentLevel > 1;
	}

	public static bool ShouldShowFreeCoinBtn()
	{
        return !SceneNavigator.mIsChallenge && GameRecord.CurrentLevel >= 5;
	}

    public static bool ShouldShowFreeCoinBtnGuide()
    {
        return false;
    }

    public static bool ShouldShowShopGuide()
    {
        return false;
    }   

	public static bool ShouldShowEraserGuide()
	{
		// Shown only in challenge mode, until CPlayerPrefs reports the eraser guide as shown.
		return SceneNavigator.mIsChallenge && !CPlayerPrefs.EverShowEraserGuide();
	}

	public static bool IsStickManLevel()
	{
        LevelInfo currentLevelInfo = GameRecord.GetLevelInfo(GameRecord.CurrentLevel);
        // A missing level info or an empty NextLevelTip both count as not a stickman level.
        if (currentLevelInfo == null || string.IsNullOrEmpty (currentLevelInfo.NextLevelTip)) {
            return false;
        }

        return true;
	}

	public static bool IsShowSpinButton()
	{
        // This uses a 500-coin threshold, while ShouldShowFloatLuckySpin uses 200.
        return !UserBehaviour.Instance.IsSpinButtonShow() && GameRecord.CoinsVolume < 500
                && GameRecord.CurrentLevel > 10;
	}
    
    public static void RecordRetryTimes()
    {
    }

	public static void RecordChallengeRetryTimes()
	{
	}
    
    public static bool IsLoadInterstialAd()
    {
		return !SceneNavigator.mIsChallenge && GameRecord.CurrentLevel > 5;
    }

    public static bool IsShowInterstialAd()
    {
        return true;
    }

	public static bool IsShowInterstialAdWhenRetry()
	{
		return true;
	}

    public static bool IsShowChallengeInterstialAd()
    {
        return true;
    }

	public static bool IsShowContinuePage()
    {
        return false;
    }

	public static void RecordPlayNone3StarTimes()
	{
	}

	public static bool IsContinuePageEnable()
	{
		return ConfigController.IsContinuePageEnable () == 1;
	}
    
    public static int GetContinuePageStartShowLevel()
    {
        return ConfigController.GetContinuePageBeginLevel();
    }
    
    public static int GetContinuePageShowInterval()
    {
        return ConfigController.GetContinuePageShowInterval();
    }
    
    public static void RecordCurLevelFailureTimes(bool isClickRetry)
    {
		// Failures are counted only on levels beyond the max passed level and outside challenge
		// mode. Reg.icClickRetry is only ever set to true here, never cleared.
		if (!SceneNavigator.mIsChallenge && GameRecord.CurrentLevel > GameRecord.MaxPassedLevel) {
			PlatformUtils.RecordCurLevelFailureTimes();
			if(isClickRetry) {
				Reg.icClickRetry = isClickRetry;
			}
		}
	}

	public static void ResetCurLevelRetryTimes()
	{
		PlatformUtils.ResetCurLevelRetryTimes ();
	}

    public static void RecordNone3StarPassedLevel(bool isForcceRefresh, int starCount)
    {
    }

	private static void UpdateNone3StarPassedLevel(bool isContainCurLevel, int starCount)
	{
	}

    public static void RecordPassedLevelInfos()
    {
    }

	public static bool ShouldShowShopSkinBtn()
	{
		return GameRecord.CurrentLevel >= 10;
	}

	public static bool ShouldShowSuperBundleEntryInWinpage()
	{
		// The counter must stay below 1. This method reads it but does not increment it.
		int showSuperiorBundleEntryCount = CPlayerPrefs.GetInt("show_superior_bundle_entry_count", 0);
		return showSuperiorBundleEntryCount < 1
			       && !PlatformUtils.IsSuperiorBundleUnlocked()
				   && CPlayerPrefs.IsSuperiorBundleGuideShow();
	}

	public static bool IsShowRateGuide()
	{
		int level = GameRecord.CurrentLevel;
		// Offered on levels 33 and 63 until RecordRateBtnClicked stores 1, which then suppresses
		// it permanently.
		return (level == 33 || level == 63) && PlayerPrefs.GetInt(PREF_KEY_RATE_BTN_CLICKED, 0) < 1;
	}

	public static void RecordRateBtnClicked()
	{
		PlayerPrefs.SetInt (PREF_KEY_RATE_BTN_CLICKED, 1);
		PlayerPrefs.Save ();
	}
	
	public static bool IsShowFloatSuperBundle()
	{
		int level = GameRecord.CurrentLevel;
		// Gives way to the rate guide and the win-page video button, so at most one of these
		// offers appears on levels 30, 40 and 50.
		return !IsShowRateGuide() 
					&& !GiftManager.Instance.IsShowWinpageVideoButton()
					&& !PlatformUtils.IsSuperiorBundleUnlocked() 
					&& CPlayerPrefs.IsSuperiorBundleGuideShow()
					&& (level == 30 || level == 40 || level == 50);
	}

	public static bool IsRewardBtnFree(int displayLevel)
	{
		return !CPlayerPrefs.IsFreeSpinRewardUsed() && displayLevel == 5;
	}

	public static bool IsShowFloatCoin()
	{
		return GameRecord.MaxPassedLevel >= 20 && PlatformUtils.IsNextDay ();
	}
	
	public static bool IsShowFloatAd()
	{
		int level = GameRecord.CurrentLevel;
		// True for levels ending in 3 or 8 from 20 up, such as 23, 28 and 33. Level 13 is excluded
		// by the lower bound.
		return level >=20 && (level%10 == 3 || level%10 == 8);
	}

	public static bool IsShowSuperBundleItem()
	{
		int level = GameRecord.CurrentLevel;
		return level >= 50 && !PlatformUtils.IsSuperiorBundleUnlocked() && !PlatformUtils.IsAdFreeUser();
	}
				
	public static bool IsShowStickmanStage()
    {
		return !PlatformUtils.IsHideStickmanStage ();
	}

	public static string GetHomeSceneName()
	{
        return "Home";
	}

	public static void SetDoubleCoinsFuncEnable(bool isEnable)
	{
		CPlayerPrefs.SetBool ("double_coins_func_enable", isEnable);
		CPlayerPrefs.Save ();
		// Only enabling writes the start time. Disabling leaves the old stamp in place.
		if (isEnable) {
			RecordDoubleCoinsFuncStartTime(TimeUtil.GetCurentUnixTimeStamp());
		}
	}

	public static bool IsDoubleCoinsFuncEnable()
	{
		bool isEnable = CPlayerPrefs.GetBool ("double_coins_func_enable", false);
		if (isEnable) {
			int startTime = CPlayerPrefs.GetInt("double_coins_func_start_time", 0);
			// A 1800-second (30-minute) window. For example, with start 1000, now 2799 is inside
			// it and 2800 is not.
			if (TimeUtil.GetCurentUnixTimeStamp() - startTime < 1800) {
				return true;
			}
		}

		return false;
	}

	public static void RecordDoubleCoinsFuncStartTime(int time)
	{
		CPlayerPrefs.SetInt ("double_coins_func_start_time", time);
		CPlayerPrefs.Save ();
	}

	public static bool IsLuckyRewardBoost()
	{
		int currentLevel = GameRecord.CurrentLevel;
		int maxPassedLevel = GameRecord.MaxPassedLevel;
		return currentLevel == 12 &&  maxPassedLevel <= 12 && 
						!CPlayerPrefs.GetBool("is_show_boost_reward_guide", false);
	}

	public static bool IsLuckyRewardDoubleCoins()
	{
		int currentLevel = GameRecord.CurrentLevel;
		int maxPassedLevel = GameRecord.MaxPassedLevel;
		return currentLevel == 22 && maxPassedLevel <= 22 && 
						!CPlayerPrefs.GetBool("is_got_free_double_coins", false);
	}
	
	public static bool IsLuckyRewardStickman()
	{
		int currentLevel = GameRecord.CurrentLevel;
		int maxPassedLevel = GameRecord.MaxPassedLevel;
		return currentLevel == 32 && maxPassedLevel <= 32;
	}

	public static bool IsDisableRewardBoost()
	{
		// The key holds the timestamp written by RecordDoubleCoinsFuncStartTime. Any recorded
		// start therefore makes this true, and it is false only while the key is absent or below
		// 5.
		int startTime = CPlayerPrefs.GetInt("double_coins_func_start_time", 0);
		return startTime >= 5;
	}

	public static bool IsShowFreeFloatPig()
	{
		int freePigCount = CPlayerPrefs.GetInt ("free_float_pig_count", 0);
		// Allows three showings, counted by RecordShowFreeFloatPigTime.
		return freePigCount < 3;
	}

	public static void RecordShowFreeFloatPigTime()
	{
		int freePigCount = CPlayerPrefs.GetInt ("free_float_pig_count", 0);
		freePigCount ++;
		CPlayerPrefs.SetInt ("free_float_pig_count", freePigCount);
		CPlayerPrefs.Save ();
	}

    public static bool IsShowChapterStart()
    {
        int currentLevel = GameRecord.CurrentLevel;
        int maxPassedLevel = GameRecord.MaxPassedLevel;
        // Chapter starts are levels 11, 21, 31 and so on, reached at or beyond the max passed
        // level. For example, 21 with max passed 20 gives true, while replaying 21 with max passed
        // 30 gives false.
        return currentLevel > 10 && currentLevel % 10 == 1 && currentLevel >= maxPassedLevel;
    }

	public static bool IsStickmanLeveTestMode()
	{
		// The config returns an int, and only the value 1 switches test mode on.
		return ConfigController.IsStickmanLevelTest () == 1;
	}
}
