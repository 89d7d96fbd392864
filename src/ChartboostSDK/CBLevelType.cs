/*
 * Level categories numbered from 1 with no zero member, so default(CBLevelType) matches none.
 */
namespace ChartboostSDK
{
	/// <summary>
	/// The Cartesian metrics that include some sequential numeric element to aid you in identifying a point in your game’s story.
	/// </summary>
	public enum CBLevelType {

		HIGHEST_LEVEL_REACHED = 1,
		CURRENT_AREA = 2,
		CHARACTER_LEVEL = 3,
		OTHER_SEQUENTIAL = 4,
		OTHER_NONSEQUENTIAL = 5
	}
}
