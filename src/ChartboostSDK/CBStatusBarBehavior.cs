/*
 * Interstitial status bar options, numbered explicitly from 0 to 2.
 */
namespace ChartboostSDK
{
	/// <summary>
	/// Status bar behavior during Interstitial.
	/// </summary>
	public enum CBStatusBarBehavior {

		Ignore = 0,
		RespectButtons = 1,
		Respect = 2
	}
}
