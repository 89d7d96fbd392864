/// <summary>
/// A purchasable cabinet that holds a separate GameItemData for its static, moving and special
/// modes.
/// </summary>
public class CabinetItemData : GameItemData
{
    public GameItemData modeStaticItemData = new GameItemData();
    public GameItemData modeMovingItemData = new GameItemData();
    public GameItemData modeSpecialItemData = new GameItemData();
}
