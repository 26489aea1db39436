/// <summary>
/// Prize wheel slots, in the order of HomeSpin.SPIN_RATES and of the wheel art.
/// </summary>
public enum SpinResult
{
    Coins4,
    Attack1,
    Coins3,
    Coins6,
    Coins2,
    Coins5,
    Attack2,
    Coins1,
    Attack3,
    Energy
}
