/*
 * Adds up foreground time from each resume to the next pause and reports it in whole seconds once
 * it passes ten; shorter spans carry over.
 */
using UnityEngine;

public class ActivityLog : MonoBehaviour {
    private float passedTime;
    private float resumeTime;

    void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus) {
            passedTime += Time.realtimeSinceStartup - resumeTime;
            if (passedTime > 10) { // 背景和前景切换所造成的时间浪费小于10秒，我们认为是无效的
                PlatformUtils.ReportRealTimeEvent("activity_time", ((int)passedTime).ToString());
                passedTime = 0;
            }
        } else {
            resumeTime = Time.realtimeSinceStartup;
        }
    }
}
