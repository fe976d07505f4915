/// <summary>
/// The seven power-ups. MoneyMint, MikeyHands, FreddySnatch and GoMichael are timed; MoneyMinute,
/// CashBlast and CheckBook act at once.
/// </summary>
public enum PowerUpType
{
    None,
    MoneyMint,
    MoneyMinute,
    CashBlast,
    MikeyHands,
    FreddySnatch,
    GoMichael,
    CheckBook
}
