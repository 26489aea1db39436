/// <summary>
/// Reports a page and click name as one user-behavior analytics event.
/// </summary>
public static class UserBehaviorUtil
{
    public static void TrackUserBehavior(string page, string clickName)
    {
        PlatformUtils.ReportEvent(FireBaseEventName.EVENT_USER_BEHAVIOR, page, clickName);
    }
}
