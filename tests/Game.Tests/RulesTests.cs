/*
 * Checks game rules outside board play. These are the loading overlay, task lists and progress,
 * launch and visit counters in PlayerPrefs, double-coin timing and hint retry rules. It also
 * checks the Timer helper and the DOTween wait instructions. Waiter runs a coroutine that yields a
 * given instruction and then sets resumed, so a test sees exactly when the instruction let it go.
 * Overlays counts LoadingPanel roots in the active scene. Tests step time with Engine.Run and
 * Engine.Frame and check state between steps.
 */
using System;
using System.Collections;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utils;
using Xunit;

[Collection("App")]
public class RulesTests
{
    /// <summary>
    /// resumed stays false while the yielded instruction is still waiting and turns true only once
    /// it releases the coroutine.
    /// </summary>
    public class Waiter : MonoBehaviour
    {
        public bool resumed;

        public IEnumerator Wait(object instruction)
        {
            yield return instruction;
            resumed = true;
        }
    }

    static int Overlays()
    {
        // Counts root objects by name, so a duplicate overlay would show as 2.
        return SceneManager.GetActiveScene().GetRootGameObjects().Count(g => g.name == "LoadingPanel(Clone)");
    }

    static Waiter NewWaiter()
    {
        return new GameObject("Waiter").AddComponent<Waiter>();
    }

    [Fact]
    public void LoadingShowsOneOverlayThatTheBackKeyLeavesOpenUntilEndLoading()
    {
        App.Load("Home");
        try
        {
            // Two StartLoading calls and a back key press still leave exactly one overlay.
            LoadingDialog.StartLoading();
            LoadingDialog.StartLoading();
            Input.PressKey(KeyCode.Escape);
            Engine.Frame();
            Assert.Equal(1, Overlays());
        }
        finally
        {
            // In finally so a failed assert cannot leave the overlay over later tests.
            LoadingDialog.EndLoading();
        }
        // The overlay is gone one frame after EndLoading.
        Engine.Frame();
        Assert.Equal(0, Overlays());
    }

    [Fact]
    public void TimedLoadingClosesItselfAfterItsTimeAndThenCallsBack()
    {
        App.Load("Home");
        int overlaysAtCallback = -1;
        // At 0.95 seconds the overlay is up and the callback has not run; by 1.05 the callback has
        // run and already sees no overlay, so the panel closes first.
        LoadingDialog.ShowDialog(1f, () => overlaysAtCallback = Overlays());
        Engine.Run(0.95f);
        Assert.Equal(1, Overlays());
        Assert.Equal(-1, overlaysAtCallback);
        Engine.Run(0.1f);
        Assert.Equal(0, overlaysAtCallback);
        Assert.Equal(0, Overlays());
    }

    [Fact]
    public void TasksComeFromTheShippedListPerIslandAndACompletedOneIsSaved()
    {
        App.Load("Home");
        TasksManager manager = TasksManager.Instance;
        Assert.Equal(new[] { "Win your first attack", "Build the tree", "Build the boat" }, manager.GetTaskList(0).tasks.Select(t => t.desc));
        Assert.Equal(new[] { 400, 500, 600 }, manager.GetTaskList(1).tasks.Select(t => t.cost));
        // Island 2 has no list and returns null.
        Assert.Null(manager.GetTaskList(2));
        // Completing island 1's second task stores 2 under completed_task_order.
        manager.CompleteTask(manager.GetTaskList(1).tasks[1]);
        Assert.Equal(2, PlayerPrefs.GetInt("completed_task_order"));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void NextTaskFollowsTheCompletedOneAndIsNullPastTheLast(int completed)
    {
        TasksManager manager = TasksManager.Instance;
        var tasks = manager.GetTaskList(GameRecord.currentIsland).tasks;
        // Resets the order so each case starts clean; after completing task k the next is
        // tasks[k], and past the last it is null.
        TasksManager.completedTaskOrder = 0;
        if (completed > 0) manager.CompleteTask(tasks[completed - 1]);
        Assert.Same(completed < tasks.Count ? tasks[completed] : null, manager.GetNextTask());
    }

    [Fact]
    public void LaunchCountsEachStartAndKeepsTheFirstLaunchTime()
    {
        try
        {
            PlayerPrefs.DeleteKey("us_launch_count");
            PlayerPrefs.DeleteKey("us_first_launch_time");
            // With both keys deleted, the first Launch records the first launch time; a second
            // Launch raises the count to 2 but keeps that time.
            UserStrategy.Launch();
            DateTime first = UserStrategy.GetFirstLaunchTime();
            Assert.True(UserStrategy.IsFirstLaunch());
            Assert.InRange((DateTime.Now - first).TotalSeconds, 0, 5);
            UserStrategy.Launch();
            Assert.Equal(2, PlayerPrefs.GetInt("us_launch_count"));
            Assert.Equal(first, UserStrategy.GetFirstLaunchTime());
            Assert.False(UserStrategy.IsFirstLaunch());
        }
        finally
        {
            // Leaves the launch count at 1 after the test.
            PlayerPrefs.SetInt("us_launch_count", 0);
            UserStrategy.Launch();
        }
    }

    [Fact]
    public void CommunityVisitsAreThreeADayAndStartAgainOnALaterDay()
    {
        PlayerPrefs.DeleteKey("us_visit_community_count");
        PlayerPrefs.DeleteKey("us_visit_community_time");
        // Three visits a day: remaining goes 3, 2, and stays at 0 after more visits than allowed.
        Assert.Equal(3, UserStrategy.GetRemainingVisitCommunityCount());
        UserStrategy.VisitCommunity();
        Assert.Equal(2, UserStrategy.GetRemainingVisitCommunityCount());
        for (int i = 0; i < 3; i++) UserStrategy.VisitCommunity();
        Assert.Equal(0, UserStrategy.GetRemainingVisitCommunityCount());

        // Moving the last visit back a full day, 86400 seconds, restores all three.
        PlayerPrefs.SetInt("us_visit_community_time", TimeUtil.GetCurentUnixTimeStamp() - 86400);
        Assert.Equal(3, UserStrategy.GetRemainingVisitCommunityCount());
        UserStrategy.VisitCommunity();
        Assert.Equal(2, UserStrategy.GetRemainingVisitCommunityCount());
    }

    [Fact]
    public void DoubleCoinsLastThirtyMinutesFromEnabling()
    {
        UserStrategy.SetDoubleCoinsFuncEnable(true);
        Assert.True(UserStrategy.IsDoubleCoinsFuncEnable());
        int now = TimeUtil.GetCurentUnixTimeStamp();
        // Started 1790 seconds ago it is still on; at 1800 seconds, thirty minutes, it is off.
        UserStrategy.RecordDoubleCoinsFuncStartTime(now - 1790);
        Assert.True(UserStrategy.IsDoubleCoinsFuncEnable());
        UserStrategy.RecordDoubleCoinsFuncStartTime(now - 1800);
        Assert.False(UserStrategy.IsDoubleCoinsFuncEnable());
        // Enabling again makes it active despite the older start time.
        UserStrategy.SetDoubleCoinsFuncEnable(true);
        Assert.True(UserStrategy.IsDoubleCoinsFuncEnable());
        UserStrategy.SetDoubleCoinsFuncEnable(false);
        Assert.False(UserStrategy.IsDoubleCoinsFuncEnable());
    }

    [Theory]
    [InlineData(5, 4, 0, false)]
    [InlineData(5, 4, 1, true)]
    [InlineData(20, 4, 2, false)]
    [InlineData(20, 4, 3, true)]
    [InlineData(3, 4, 1, false)]
    [InlineData(21, 4, 1, false)]
    [InlineData(21, 4, 3, false)]
    [InlineData(21, 4, 4, true)]
    [InlineData(25, 4, 5, false)]
    [InlineData(25, 4, 6, true)]
    [InlineData(25, 3, 3, true)]
    [InlineData(25, 3, 4, false)]
    public void HintShowsOnOddRetriesUpToLevel20AndEverySecondRetryFromTheDrawnIntervalLater(int level, int interval, int retries, bool shown)
    {
        SceneNavigator.mIsChallenge = false;
        PlayerPrefs.SetInt("current_level", level);
        PlayerPrefs.SetInt("level_failure_times_" + level, retries);
        PlayerPrefs.SetInt("hint_retry_interval_" + level, interval);
        // Up to level 20, odd retry counts show the hint: level 5 shows at 1 and not at 0, and
        // level 20 shows at 3 and not at 2. Level 3 with 1 retry does not show. Past 20 the hint
        // shows at the stored interval and every second retry after it. With interval 4 it shows
        // at 4 and 6 but not at 1, 3 or 5; with interval 3 it shows at 3 and not at 4.
        Assert.Equal(shown, UserStrategy.ShouldShowFloatHintOrHintDialog(level));
    }

    [Fact]
    public void ScheduleWaitsScaledTimeAndScheduleRealtimeRealTime()
    {
        Waiter waiter = NewWaiter();
        bool scaled = false, real = false;
        try
        {
            // With timeScale 0 only the realtime timer fires, somewhere between 0.45 and 1.45 real
            // seconds. The scaled timer waits until time runs again, then needs its 0.5 scaled
            // seconds and fires between 0.45 and 0.55.
            Time.timeScale = 0;
            Timer.Schedule(0.5f, () => scaled = true, waiter);
            Timer.ScheduleRealtime(0.5f, () => real = true, waiter);
            Engine.Run(0.45f);
            Assert.False(real);
            Engine.Run(1f);
            Assert.True(real);
            Assert.False(scaled);
            Time.timeScale = 1;
            Engine.Run(0.45f);
            Assert.False(scaled);
            Engine.Run(0.1f);
            Assert.True(scaled);
        }
        finally
        {
            // Restores time and removes the waiter in finally so a failure cannot freeze later
            // tests.
            Time.timeScale = 1;
            UnityEngine.Object.Destroy(waiter.gameObject);
        }
    }

    [Theory]
    [InlineData("completion", false)]
    [InlineData("completion", true)]
    [InlineData("rewind", false)]
    [InlineData("rewind", true)]
    [InlineData("kill", false)]
    [InlineData("loops", false)]
    [InlineData("loops", true)]
    [InlineData("position", false)]
    [InlineData("position", true)]
    [InlineData("start", false)]
    [InlineData("start", true)]
    public void TweenWaitResumesWhenItsTweenReachesTheStateOrIsKilled(string state, bool killed)
    {
        // A 1-second interval looped 3 times, 3 seconds in all; most cases wait on this sequence.
        Sequence loops = DOTween.Sequence().AppendInterval(1f).SetLoops(3);
        var target = new GameObject("Target");
        Tweener inner = target.transform.DOScale(2f, 1f);
        // inner sits after a 1-second interval, so it starts only at 1 second; the start case
        // waits for that.
        Sequence delayed = DOTween.Sequence().AppendInterval(1f).Append(inner);
        // Each case holds a tween, its wait, the time run while it must still wait, and the step
        // that reaches the state. Completion runs 2.5 of 3 seconds and then 0.6 more. Rewind and
        // kill call the tween directly. Two loops end at 2 seconds and are checked at 1.5.
        // Position 0.5 is checked at 0.4. inner starts at 1 second and is checked at 0.9.
        Action run = () => Engine.Run(0.6f);
        (Tween tween, CustomYieldInstruction wait, float before, Action reach) c = state switch
        {
            "completion" => (loops, new DOTweenCYInstruction.WaitForCompletion(loops), 2.5f, run),
            "rewind" => (loops, new DOTweenCYInstruction.WaitForRewind(loops), 0.5f, loops.Rewind),
            "kill" => (loops, new DOTweenCYInstruction.WaitForKill(loops), 0.5f, loops.Kill),
            "loops" => (loops, new DOTweenCYInstruction.WaitForElapsedLoops(loops, 2), 1.5f, run),
            "position" => (loops, new DOTweenCYInstruction.WaitForPosition(loops, 0.5f), 0.4f, run),
            _ => (inner, new DOTweenCYInstruction.WaitForStart(inner), 0.9f, run)
        };
        Waiter waiter = NewWaiter();
        try
        {
            // When killed is true the tween is killed instead of reaching the state, and the wait
            // must still resume.
            waiter.StartCoroutine(waiter.Wait(c.wait));
            Engine.Run(c.before);
            Assert.False(waiter.resumed);
            (killed ? c.tween.Kill : c.reach)();
            // One frame lets the coroutine see the change and set resumed.
            Engine.Frame();
            Assert.True(waiter.resumed);
        }
        finally
        {
            // Kills every tween made, including those unused by this case, so nothing keeps
            // running into later tests.
            loops.Kill();
            delayed.Kill();
            UnityEngine.Object.Destroy(waiter.gameObject);
            UnityEngine.Object.Destroy(target);
        }
    }
}
