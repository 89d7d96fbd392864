/*
 * Declares a result interface whose implementers expose a Status object.
 */
using UnityEngine;
using GooglePlayGames.OurUtils;

namespace Com.Google.Android.Gms.Common.Api {
	public interface Result {
		Com.Google.Android.Gms.Common.Api.Status getStatus();
	}
}
