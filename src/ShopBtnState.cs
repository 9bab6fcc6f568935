/// <summary>
/// Two shop button states: Locked is 0 and Unlocked is 1.
/// </summary>
public enum ShopBtnState
{
    Locked,
    Unlocked,
}
