/*
 * Shared static events and flags that any code can invoke, listen to or set; being static, they
 * last for the whole run and keep their listeners across scene loads until those are removed.
 */
using UnityEngine.Events;

/// <summary>
/// The game's shared events and flags.
/// </summary>
public static class Reg
{
    public static UnityEvent<bool> OnGameOver = new UnityEvent<bool>();
    public static UnityEvent<int> OnUpgradeLevelChanged = new UnityEvent<int>();
    public static UnityEvent<int> OnItemUpgradeEvent = new UnityEvent<int>();

    public static UnityEvent OnLevelStartPainting = new UnityEvent();
    public static UnityEvent OnDrawEnded = new UnityEvent();
    public static UnityEvent OnGameStartDrawing = new UnityEvent();
    public static UnityEvent OnStickGuideStop = new UnityEvent();

    public static EventDispatcher EventDispatcher = new EventDispatcher();

    public static bool icClickRetry;
    public static bool videoRecordStatus;
}
