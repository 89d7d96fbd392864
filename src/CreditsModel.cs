/*
 * Screen model for the credits, exposing the most recent instance through a static accessor.
 */
using UnityEngine;

public class CreditsModel : ScreenBaseModel
{
	#region Variables Region

	private static CreditsModel _instance	= null;

	#endregion
	
	#region Properties
	
	public static CreditsModel instance
	{
		get
		{
			return _instance;
		}
	}
	
	#endregion
	
	protected override void Awake()
	{
		_instance = this;
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
}
