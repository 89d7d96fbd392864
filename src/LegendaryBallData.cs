/// <summary>
/// Pairs a legendary ball's traits with its resource entry.
/// </summary>
public class LegendaryBallData
{
	public BallTraits ballTraits = new BallTraits();

	public ItemDataBase resourceData = new ItemDataBase();

	public LegendaryBallData()
	{
	}
}
