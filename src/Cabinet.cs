/*
 * Holds the scene setup of the arcade cabinet and serves it to the rest of the game through a
 * static instance set in Awake. It exposes the tray slots, hoop and backboard positions used by
 * BallManager and Ball, keeps the active ModeSettings chosen by SelectMode, and wraps the clips
 * that Ball and game code play through AudioManager. Start waits for the HUD and game-over models
 * to appear and registers camera tweens with each. Most Play methods do nothing when their clip is
 * not assigned.
 */
using UnityEngine;
using System.Collections;

public class Cabinet : MonoBehaviour
{
	[SerializeField]
	private Transform						_ballPositionContainer;
	[SerializeField]
	private Transform						_hoopTrigger;
	[SerializeField]
	private Transform						_backboardTransform;
	/// <summary>
	/// Settings per mode; selectedModeSettings points at one of these three.
	/// </summary>
	[SerializeField]
	private ModeSettings					_modeStaticSettings;
	[SerializeField]
	private ModeSettings					_modeMovingSettings;
	[SerializeField]
	private ModeSettings					_modeSpecialSettings;

	[SerializeField]
	private AudioClip						_normalScoreSound;
	[SerializeField]
	private AudioClip						_heatingUpScoreSound;
	[SerializeField]
	private AudioClip						_onFireScoreSound;
	[SerializeField]
	private AudioClip						_heatingUpSound;
	[SerializeField]
	private AudioClip						_onFireSound;

	[SerializeField]
	private AudioClip						_hoopNetSound;
	[SerializeField]
	private AudioClip						_swishNetSound;
	[SerializeField]
	private AudioClip						_rimSound;
	[SerializeField]
	private AudioClip						_backboardSound;
	[SerializeField]
	private AudioClip						_frameSound;
	[SerializeField]
	private AudioClip						_cabinetSound;
	[SerializeField]
	private AudioClip						_nettingSound;
	[SerializeField]
	private AudioClip						_ballCollisionSound;

	[SerializeField]
	private AudioClip						_gameStartSound;
	[SerializeField]
	private AudioClip						_gameEndSound;
	[SerializeField]
	private AudioClip						_niceShotVoice;
	[SerializeField]
	private AudioClip						_heatingUpVoice;
	[SerializeField]
	private AudioClip						_onFireVoice;
	[SerializeField]
	private AudioClip						_swishVoice;
	[SerializeField]
	private AudioClip						_outOfTimeVoice;

	[SerializeField]
	private Animation						_backboardAnimation;

	private static Cabinet					_instance;
	/// <summary>
	/// Null until this cabinet's Awake has run; unlike BallManager, no instance is created on
	/// demand.
	/// </summary>
	public static Cabinet instance {
		get { return _instance; }
	}
	
	private AudioManager					_audioManager;

	#region Properties
	/// <summary>
	/// Read by Ball when scoring; null until a SelectMode call, which Reset and StartGame tolerate.
	/// </summary>
	public ModeSettings selectedModeSettings { get; set; }
	/// <summary>
	/// Tray slots in the container's child order; BallManager puts ball i on slot i.
	/// </summary>
	public Transform[] ballPositions { get; private set; }
	#endregion

	private MoveableUIItem					_mainCamPlay;
	private MoveableUIItem					_mainCamScreen;

	// ============================================================
	// INIT
	// ============================================================
	void Awake()
	{
		// Set first so other scripts' Start methods can find this cabinet.
		_instance = this;
		_audioManager = AudioManager.instance;

		// Get ball transforms
		ballPositions = new Transform[ _ballPositionContainer.childCount ];
		for( int i = 0, length = ballPositions.Length; i < length; i++ )
		{
			ballPositions[i] = _ballPositionContainer.GetChild( i );
		}

		// Disable net physics
		if( _backboardTransform != null && !MainModel.instance.useNetPhysics )
		{
			Rigidbody rb = _backboardTransform.GetComponentInChildren<Rigidbody>( true );
			if( rb != null )
			{
				rb.gameObject.SetActive( false );
			}
		}
	}

	/// <summary>
	/// Runs as a coroutine because the models may not exist yet: it polls each frame until
	/// HUDModel, then GameOverModel, is available, then registers the main camera with each for the
	/// play and screen camera tweens.
	/// </summary>
	IEnumerator Start()
	{
		while( HUDModel.instance == null )
			yield return null;
		_mainCamPlay = HUDModel.instance.AddActivateItem( Camera.main.gameObject, TweenManager.FindTween("CameraPos_Play"), 0.2f, true );

		while( GameOverModel.instance == null )
			yield return null;
		_mainCamScreen = GameOverModel.instance.AddActivateItem( Camera.main.gameObject, TweenManager.FindTween("CameraPos_Screen"), 0.2f, true );
	}

	void OnDestroy()
	{
		_audioManager = null;
		_mainCamPlay = null;
		_mainCamScreen = null;
	}

	/// <summary>
	/// The hoop trigger's world position, the point aim assist targets.
	/// </summary>
	public Vector3 GetHoopPosition()
	{
		return _hoopTrigger.position;
	}

	public Vector3 GetBackboardPosition()
	{
		return _backboardTransform.position;
	}


	// ============================================================
	// STATE
	// ============================================================
	public void Reset()
	{
		if( selectedModeSettings != null )
		{
			selectedModeSettings.Reset();
		}

		// The backboard returns to its parent's origin after the mode settings reset.
		_backboardTransform.localPosition = Vector3.zero;
	}

	public void SelectMode( GameType gameType )
	{
		// Flags are tested in this order, so a value with several mode bits picks the first match;
		// with none, the previous selection is kept.
		if( ( gameType & GameType.STATIC_HOOP ) != 0 )
		{
			selectedModeSettings = _modeStaticSettings;
		}
		else if( ( gameType & GameType.MOVING_HOOP ) != 0 )
		{
			selectedModeSettings = _modeMovingSettings;
		}
		else if( ( gameType & GameType.SPECIAL ) != 0 )
		{
			selectedModeSettings = _modeSpecialSettings;
		}
	}

	public void SelectMode( CabinetMode mode )
	{
		// Any value other than Static or Moving falls back to the special settings.
		if( mode == CabinetMode.Static )
		{
			selectedModeSettings = _modeStaticSettings;
		}
		else if( mode == CabinetMode.Moving )
		{
			selectedModeSettings = _modeMovingSettings;
		}
		else
		{
			selectedModeSettings = _modeSpecialSettings;
		}
	}

	public void StartGame()
	{
		if( selectedModeSettings != null )
			selectedModeSettings.StartGame();
	}

	public void PlayNormalScoreSound()
	{
		if( _normalScoreSound != null )
		{
			_audioManager.PlaySingle( _normalScoreSound );
		}
	}

	public void PlayHeatingUpScoreSound()
	{
		if( _heatingUpScoreSound != null )
		{
			_audioManager.PlaySingle( _heatingUpScoreSound );
		}
	}

	public void PlayOnFireScoreSound()
	{
		if( _onFireScoreSound != null )
		{
			_audioManager.PlaySingle( _onFireScoreSound );
		}
	}

	public void PlayOnFireSound()
	{
		if( _onFireVoice != null )
		{
			_audioManager.PlaySingle( _onFireVoice );
		}
	}

	public void PlayHeatingUpSound()
	{
		if( _heatingUpVoice != null )
		{
			_audioManager.PlaySingle( _heatingUpVoice );
		}
	}

	public void PlayHoopNetSound( float volume )
	{
		if( _hoopNetSound != null )
		{
			_audioManager.PlaySingle( _hoopNetSound, volume );
		}
	}

	public void PlayRimSound( float volume )
	{
		if( _rimSound != null )
		{
			_audioManager.PlaySingle( _rimSound, volume );
		}
	}

	public void PlayBackboardSound( float volume )
	{
		if( _backboardSound != null )
		{
			_audioManager.PlaySingle( _backboardSound, volume );
		}
	}

	public void PlayFrameSound( float volume )
	{
		if( _frameSound != null )
		{
			_audioManager.PlaySingle( _frameSound, volume );
		}
	}

	public void PlayNettingSound( float volume )
	{
		if( _nettingSound != null )
		{
			_audioManager.PlaySingle( _nettingSound, volume );
		}
	}

	public void PlayCabinetSound( float volume )
	{
		if( _cabinetSound != null )
		{
			_audioManager.PlaySingle( _cabinetSound, volume );
		}
	}

	public void PlayBallCollisionSound( float volume )
	{
		if( _ballCollisionSound != null )
		{
			_audioManager.PlaySingle( _ballCollisionSound, volume );
		}
	}

	/// <summary>
	/// Returns the clip length in seconds so callers can wait for it, or 0 when no clip is
	/// assigned.
	/// </summary>
	public float PlayGameStartSound()
	{
		if( _gameStartSound != null )
		{
			_audioManager.PlaySingle( _gameStartSound );
			return _gameStartSound.length;
		}
		return 0;
	}

	public float PlayGameEndSound()
	{
		if( _gameEndSound != null )
		{
			_audioManager.PlaySingle( _gameEndSound );
			return _gameEndSound.length;
		}
		return 0;
	}

	public void PlayNiceShotSound()
	{
		if( _niceShotVoice != null )
		{
			_audioManager.PlaySingle( _niceShotVoice );
		}
	}

	public void PlayOutOfTimeSound()
	{
		if( _outOfTimeVoice != null )
		{
			_audioManager.PlaySingle( _outOfTimeVoice );
		}
	}

	/// <summary>
	/// Plays the net swish together with the voice line; both depend on the voice clip being
	/// assigned.
	/// </summary>
	public void PlaySwishSound()
	{
		if( _swishVoice != null )
		{
			_audioManager.PlaySingle( _swishNetSound );
			_audioManager.PlaySingle( _swishVoice );
		}
	}
}
