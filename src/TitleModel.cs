/*
 * Title screen model kept as a static singleton. Its start waits for MainModel to initialize, lets
 * two more frames pass, runs the base start, then removes the loading screen one frame later.
 */
using System.Collections;
using UnityEngine;

public class TitleModel : ScreenBaseModel
{
	private static TitleModel					_instance;
	
	public static TitleModel instance				{ get { return _instance; } }
	
	protected override void Awake()
	{
		_instance									= this;

		MainModel mainModel							= MainModel.instance;
	}
	
	protected override IEnumerator Start()
	{
		while(!MainModel.IS_INITIALIZED)
			yield return null;
		
		yield return null;
		yield return null;
		
		yield return StartCoroutine(base.Start());
		yield return null;
		
		MainModel.instance.DestroyLoadingScreen();
	}
}
