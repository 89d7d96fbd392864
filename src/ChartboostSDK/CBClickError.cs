/*
 * Click error codes numbered from zero in declared order, UriInvalid 0 to Internal 3.
 */
using UnityEngine;

namespace ChartboostSDK
{
	/// <summary>
	/// The error codes that appear in the onWillDisplayClick(CBClickError) delegate.
	/// </summary>
	public enum CBClickError
	{
		UriInvalid = 0,
		UriUnrecognized,
		AgeGateFailure,
		Internal
	}
}
