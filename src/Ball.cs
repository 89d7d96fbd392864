/*
 * Drives one pooled basketball through its states: parked and hidden, resting on a tray slot, held
 * under the finger, then thrown under physics. BallManager moves it between these states through
 * ShowBallTray, ShowBall, UpdateShowCurrentBall and SendBall, and Reset returns it to the pool. In
 * flight, the trigger and collision callbacks filter contacts through _currentCollisionMask,
 * record touched surfaces in _ballCollision and play cabinet sounds. Leaving the hoop trigger
 * downward, or touching the register-shot trigger, classifies the shot and reports its type,
 * points and coins to Game, then swaps the mask to the scored set.
 */
using UnityEngine;
using System.Collections;

public class Ball : MonoBehaviour
{
	[SerializeField]
	private LayerMask						_thrownBallLayerMask;
	[SerializeField]
	private LayerMask						_scoredBallLayerMask;

	/// <summary>
	/// Set when the ball enters the hoop trigger while moving downward; a score counts only if this
	/// is still set when the ball leaves the trigger, also moving downward, so a ball rising up
	/// through the hoop cannot score.
	/// </summary>
	private bool							_enteredHoopTrigger = false;
	private Rigidbody						_rigidBody;
	private Collider						_collider;
	/// <summary>
	/// Layers the trigger and collision handlers react to; any contact whose layer bit is not in
	/// this mask is ignored. SendBall sets the thrown mask, and ShowBallTray and RegisterShot set
	/// the scored mask.
	/// </summary>
	private LayerMask						_currentCollisionMask;
	private Game							_game;
	/// <summary>
	/// Surfaces touched since the last SendBall, combined as flags; RegisterShot reads them to tell
	/// swish, rim, bank and side shots apart.
	/// </summary>
	private BallCollision					_ballCollision = BallCollision.NONE;

	private Cabinet							_cabinet;

	private IEnumerator						_ballRollCoroutine;
	/// <summary>
	/// Seconds left before the net sound may play again; it counts down every frame and may go
	/// negative.
	/// </summary>
	private float							_netSoundDelay = 0;

	#region Properties
	public bool isAvailable { get; set; }
	#endregion
	
	/// <summary>
	/// Each member is a separate bit so contacts combine with |. Because RIM and BANK are the two
	/// lowest bits, a value below RIM|BANK (3) means exactly NONE, RIM alone or BANK alone.
	/// </summary>
	[System.Flags()]
	private enum BallCollision
	{
		NONE	= 0,
		RIM		= 1 << 0,
		BANK	= 1 << 1,
		BALL	= 1 << 2,
		SIDE	= 1 << 3
	}
	
	public BallItemData ballItemData { get; private set; }


	// ============================================================
	// INIT
	// ============================================================
	void Awake()
	{
		_rigidBody = GetComponent<Rigidbody>();
		_collider = GetComponentInChildren<Collider>();
		// Reset runs here so every new ball starts hidden, kinematic and available before
		// BallManager places it.
		Reset();
	}

	void Start()
	{
		// Read once in Start; if Cabinet.instance is still null at this point, the ball stays
		// without a cabinet for its whole life.
		_game = Game.instance;
		_cabinet = Cabinet.instance;
	}

	public void Init( BallItemData itemData )
	{
		ballItemData = itemData;

		// Uniform scale taken from the selected ball item.
		transform.localScale = new Vector3( ballItemData.ballScale, ballItemData.ballScale, ballItemData.ballScale );
	}


	// ============================================================
	// UPDATE
	// ============================================================
	void Update()
	{
		_netSoundDelay -= Time.deltaTime;
		
		// Reset hides the ball and marks it available, but does not notify BallManager, so the
		// available count is not refreshed here.
		if( _rigidBody.position.y < 0f )
		{	// fell out of the world
			Reset();
		}
	}


	// ============================================================
	// DESTROY
	// ============================================================
	void OnDestroy()
	{
		_game = null;
		_cabinet = null;
	}

	public void Destroy()
	{
		Destroy( gameObject );
	}


	// ============================================================
	// STATE
	// ============================================================
	public void Reset()
	{
		_rigidBody.isKinematic = true;
		_rigidBody.useGravity = false;
		// Parked far behind the scene and deactivated; kinematic with gravity off so physics
		// leaves it in place until ShowBallTray or ShowBall.
		transform.position = new Vector3( 0, 0, -100 );
		_rigidBody.rotation = Quaternion.identity;
		_currentCollisionMask = LayerMask.GetMask( "Nothing" );
		gameObject.SetActive( false );

		SetAvailable();
	}

	public void SetAvailable()
	{
		_enteredHoopTrigger = false;
		isAvailable = true;
	}

	/// <summary>
	/// Drops the ball onto a tray slot as a live physics body with all motion zeroed and the scored
	/// mask active.
	/// </summary>
	public void ShowBallTray( Vector3 pos )
	{
		_currentCollisionMask = _scoredBallLayerMask;
		transform.position = pos;
		transform.rotation = Quaternion.identity;
		_rigidBody.useGravity = true;
		_rigidBody.isKinematic = false;
		_rigidBody.velocity = Vector3.zero;
		_rigidBody.angularVelocity = Vector3.zero;
		_collider.enabled = true;
		gameObject.SetActive( true );
	}

	/// <summary>
	/// Takes the ball into the player's hand: kinematic, collider off and no longer available, so
	/// ShowNextBall will not pick it again and the available count drops.
	/// </summary>
	public void ShowBall( Vector3 startPos )
	{
		_rigidBody.useGravity = false;
		_rigidBody.isKinematic = true;
		_rigidBody.velocity = Vector3.zero;
		_rigidBody.angularVelocity = Vector3.zero;
		transform.position = startPos;
		transform.rotation = Quaternion.identity;
		_collider.enabled = false;
		isAvailable = false;
		gameObject.SetActive( true );
	}

	/// <summary>
	/// VelocityChange applies force and torque as instant velocity changes, ignoring mass. The
	/// collision flags are cleared so each throw is judged only on its own contacts.
	/// </summary>
	public void SendBall( Vector3 force, Vector3 torque )
	{
		_collider.enabled = true;
		_rigidBody.isKinematic = false;
		_rigidBody.useGravity = true;
		_rigidBody.AddForce( force, ForceMode.VelocityChange );
		_rigidBody.AddTorque( torque, ForceMode.VelocityChange );
		_currentCollisionMask = _thrownBallLayerMask;
		_ballCollision = BallCollision.NONE;
	}

	public void UpdateShowCurrentBall( Vector3 pos )
	{
		transform.position = pos;
	}


	// ============================================================
	// COLLISION
	// ============================================================
	void OnTriggerEnter( Collider col )
	{
		int layer = col.gameObject.layer;

		// Shifting 1 by the layer index gives that layer's bit; e.g. layer 9 gives 512, and the
		// contact is dropped unless bit 512 is set in the current mask.
		if( ( 1 << layer & _currentCollisionMask.value ) == 0 )
			return;

		if( layer == Globals.BALL_TRAY_LAYER )
		{
			// Landing in the tray makes the ball available again and pushes the new count to
			// listeners.
			SetAvailable();
			BallManager.instance.UpdateAvailableBalls();
		}
		else if( layer == Globals.HOOP_TRIGGER_LAYER )
		{
			// Only a downward entry arms the score check.
			if( _rigidBody.velocity.y < 0f && !_enteredHoopTrigger )
				_enteredHoopTrigger = true;
		}
		else if( layer == Globals.START_SHOT_LAYER )
		{
			// Nothing
		}
		else if( layer == Globals.REGISTER_SHOT_LAYER )
		{
			// Reaching this trigger counts the throw as a miss.
			RegisterShot( false );
		}
	}

	void OnTriggerExit( Collider col )
	{
		int layer = col.gameObject.layer;

		if( ( 1 << layer & _currentCollisionMask.value ) == 0 )
			return;

		if( layer == Globals.HOOP_TRIGGER_LAYER )
		{
			// The flag is cleared before scoring so the same pass cannot score twice.
			if( _rigidBody.velocity.y < 0f && _enteredHoopTrigger )
			{
				_enteredHoopTrigger = false;
				RegisterShot( true );
			}
		}
	}

	void OnCollisionEnter( Collision col )
	{
		int layer = col.gameObject.layer;

		if( ( 1<<layer & _currentCollisionMask.value ) == 0 )
			return;

		// Volume grows with the square of impact speed and is capped: speed 3 gives min(4.5, 10) ×
		// 0.05 = 0.225, and any speed above about 4.47 reaches the cap of 0.5.
		float volume = Mathf.Min( col.relativeVelocity.sqrMagnitude * 0.5f, 10 ) * 0.05f;

		// Without a cabinet the contact records no shot flags either, not only no sound.
		if( _cabinet == null )
			return;
		
		if( layer == Globals.RIM_LAYER )
		{
			_ballCollision |= BallCollision.RIM;
			_cabinet.PlayRimSound( volume );
		}
		else if( layer == Globals.BACKBOARD_LAYER )
		{
			_ballCollision |= BallCollision.BANK;
			_cabinet.PlayBackboardSound( volume );
		}
		else if( layer == Globals.BALL_LAYER )
		{
			_ballCollision |= BallCollision.BALL;
			_cabinet.PlayBallCollisionSound( volume );
		}
		else if( layer == Globals.CABINET_LAYER )
		{
			// Cabinet and frame hits count as bank contacts; frame and netting hits also set SIDE.
			_ballCollision |= BallCollision.BANK;
			_cabinet.PlayCabinetSound( volume );
		}
		else if( layer == Globals.FRAME_LAYER )
		{
			_ballCollision |= BallCollision.BANK;
			_ballCollision |= BallCollision.SIDE;
			_cabinet.PlayFrameSound( volume );
		}
		else if( layer == Globals.HOOP_NET_LAYER )
		{
			// The net can be struck many times in one pass, so its sound plays at most once per
			// 0.5 seconds; net contact does not change the shot flags.
			if( _netSoundDelay <= 0 )
			{
				_netSoundDelay = 0.5f;
				_cabinet.PlayHoopNetSound( volume );
			}
		}
		else if( layer == Globals.NETTING_LAYER )
		{
			_ballCollision |= BallCollision.BANK;
			_ballCollision |= BallCollision.SIDE;
			_cabinet.PlayNettingSound( volume );
		}
	}


	// ============================================================
	// SCORE
	// ============================================================
	private void RegisterShot( bool isScore )
	{
		// Shots while no game is running are not reported and leave the mask unchanged.
		if( !_game.gameStarted )
			return;

		// From here the ball reacts to the scored set of layers for the rest of its flight.
		_currentCollisionMask = _scoredBallLayerMask;
		var shotType = isScore ? ShotType.Hit : ShotType.Miss;

		int points = 0;
		int coins = 0;
		if( isScore )
		{
			points = _cabinet.selectedModeSettings.baseScore;
			// Sub-types apply only when the flags are exactly NONE, RIM or BANK; RIM|BANK (3), or
			// any BALL or SIDE contact (4 or more), skips this block and leaves a plain Hit.
			if( _ballCollision < ( BallCollision.RIM | BallCollision.BANK ) )
			{
				if( _ballCollision == BallCollision.RIM )
				{
					shotType |= ShotType.Rimshot;
				}
				else if( _ballCollision == BallCollision.BANK )
				{
					shotType |= ShotType.Bankshot;
				}
				else
				{
					shotType |= ShotType.Swish;
					_cabinet.PlaySwishSound();
					// The swish bonus rounds up: base 10 with multiplier 1.5 gives 15.
					points = Mathf.CeilToInt( points * _cabinet.selectedModeSettings.swishScoreMultiplier );
				}
			}
			if( (_ballCollision & BallCollision.SIDE) > 0 )
			{
				shotType |= ShotType.Side;
			}

			// Check score streak
			int streak = _game.currentScoreStreak;
			// The streak is the one before this shot is reported; on-fire is tested first, so a
			// streak past both targets gets only the on-fire multiplier.
			if( streak >= Globals.ON_FIRE_TARGET )
			{
				points = Mathf.CeilToInt( points * _cabinet.selectedModeSettings.onFireMultiplier );
			}
			else if( streak >= Globals.HEATING_UP_TARGET )
			{
				points = Mathf.CeilToInt( points * _cabinet.selectedModeSettings.heatingUpMultiplier );
			}

			// coins before item multiplier
			coins = Mathf.CeilToInt( points * 0.1f * ballItemData.GetTotalCurrencyMultiplier() );

			// Check item multiplier
			points = Mathf.CeilToInt( points * ballItemData.GetTotalScoreMultiplier() );

			// Add Time
			_game.AddGameTime( ballItemData.GetTotalFreezeDuration() );

			// Check if should play nice shot sound
			if( (shotType & ShotType.Swish) == 0 && Random.value > 0.75f )
			{
				// Non-swish scores play the voice line about one time in four; swishes already
				// played their own voice.
				_cabinet.PlayNiceShotSound();
			}
		}
		else
		{
			// On a miss, touching only the rim is a brick and touching nothing is an airball; a
			// lone BANK or any mixed contact adds no sub-type.
			if( _ballCollision < ( BallCollision.RIM | BallCollision.BANK ) )
			{
				if( _ballCollision == BallCollision.RIM )
				{
					shotType |= ShotType.Brick;
				}
				else if( _ballCollision == BallCollision.NONE )
				{
					shotType |= ShotType.Airball;
				}
			}
		}

		// Misses are reported with 0 points and 0 coins.
		_game.RegisterShot( shotType, points, coins );
	}
}
