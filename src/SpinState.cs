/// <summary>
/// Four spin states; Idle has value 0, so it is the default.
/// </summary>
public enum SpinState
{
    Idle,
    Running,
    Breaked,
    Stopping
}
