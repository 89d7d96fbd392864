/*
 * Owns the pool of balls for a game and links touch input to them. Init builds the pool from the
 * selected ball item and subscribes to the input events; Reset must follow, placing every ball on
 * a cabinet tray slot. A touch start takes the first available ball into the hand, touch updates
 * move it, touch end throws it with its velocity passed through HandleAutoAim, and a cancel parks
 * it again. Available-ball counts go out through updateAvailableBallsEvent, and debug builds keep
 * the predicted and corrected arcs for drawing.
 */
using UnityEngine;
using System.Collections;

public class BallManager : MonoBehaviour
{
	/// <summary>
	/// Raised with the number of available balls whenever that count may have changed.
	/// </summary>
	public static System.Action<int>		updateAvailableBallsEvent;

	// Auto-Aim
	private Vector3							_thrownBallTorque = new Vector3( -40, 0, 0 );
	/// <summary>
	/// Number of samples in each debug arc; both arc arrays exist only in debug builds and are null
	/// otherwise.
	/// </summary>
	private static int						pointCount = 20;
	private Vector3[]						_linePoints = Debug.isDebugBuild ? new Vector3[pointCount] : null;
	private Vector3[]						_finalPoints = Debug.isDebugBuild ? new Vector3[pointCount] : null;
	/// <summary>
	/// Largest squared snapping radius for aim assist; 0.5 squared is a distance of about 0.71.
	/// </summary>
	private float							_maxBallDistSquared = 0.5f;
	private float							_aimAssistDistSquared;
	private float							_hoopAimOffset = 0.0508f;// 2 inches

	private static BallManager				_instance;
	/// <summary>
	/// On first use with no instance registered, creates a new GameObject carrying this component.
	/// </summary>
	public static BallManager instance {
		get {
			if( _instance == null )
			{
				GameObject ballManger = new GameObject( "BallManager" );
				_instance = ballManger.AddComponent<BallManager>();
			}
			return _instance; 
		}
	}

	/// <summary>
	/// The default is replaced in Init by the selected item's total ball count.
	/// </summary>
	private int 							_maxBalls = 20;
	private Ball[]							_ballList;
	/// <summary>
	/// Ball currently held under the finger, or null; only one ball is held at a time.
	/// </summary>
	private Ball							_currentBall;

	/// <summary>
	/// Running WaitForBalls coroutine, if any, kept so GiveBall can stop it.
	/// </summary>
	private IEnumerator						_waitForBallsCoroutine;


	// ============================================================
	// INIT
	// ============================================================
	public void Init()
	{
		// Get ball settings
		_maxBalls = MainModel.instance.selectedBallData.GetTotalBallCount();
		BallItemData itemData = MainModel.instance.selectedBallData;
		// The prefab path is built from the item's resource ID, e.g. ID 3 loads Balls/Game/Ball_3.
		var ballObj = Resources.Load( string.Format( "Balls/Game/Ball_{0}", itemData.resourceID ) );

		// Pool size equals the item's ball count; Reset later needs at least this many tray
		// positions.
		_ballList = new Ball[ _maxBalls ];
		for( int i = 0, length = _ballList.Length; i < length; i++ )
		{
			_ballList[i] = ((GameObject )Instantiate( ballObj )).GetComponent<Ball>();
			_ballList[i].transform.SetParent( transform );
			_ballList[i].Init( itemData );
		}

		// Setup assisted aim
		_aimAssistDistSquared = Mathf.Lerp( 0f, _maxBallDistSquared, itemData.GetTotalAssistedAim() );

		// Setup events
		InputManagerBase.onHandleTouchStartEvent += ShowNextBall;
		InputManagerBase.onHandleTouchUpdateEvent += UpdateShowCurrentBall;
		InputManagerBase.onHandleTouchEndEvent += SendCurrentBall;
		InputManagerBase.onHandleCancelTouchEvent += ResetCurrentBall;

		// Material for GL line drawing in debug player builds.
		_glLineMat = Resources.Load<Material>( "Materials/GLine" );
	}
	
	public void Reset()
	{
		// Ball i goes to tray slot i, so Cabinet.ballPositions must have at least as many entries
		// as the pool.
		Transform[] ballPositions = Cabinet.instance.ballPositions;
		for( int i = 0, length = _ballList.Length; i < length; i++ )
		{
			// Reset clears any in-flight state before ShowBallTray turns physics back on.
			_ballList[i].Reset();
			_ballList[i].ShowBallTray( ballPositions[ i ].position );
		}

		// The HUD gets the pool size first, then the current available count.
		HUDModel.instance.SetMaxBalls( _maxBalls );
		UpdateAvailableBalls();
		_currentBall = null;
		_waitForBallsCoroutine = null;
	}

	void OnDestroy()
	{
		InputManagerBase.onHandleTouchStartEvent -= ShowNextBall;
		InputManagerBase.onHandleTouchUpdateEvent -= UpdateShowCurrentBall;
		InputManagerBase.onHandleTouchEndEvent -= SendCurrentBall;
		InputManagerBase.onHandleCancelTouchEvent -= ResetCurrentBall;

		for( int i = 0, length = _ballList.Length; i < length; i++ )
		{
			_ballList[i].Destroy();
		}
		_ballList = null;
	}


	// ============================================================
	// STATE
	// ============================================================
	public void GiveBall()
	{
		// Stopping the wait keeps EndGame from firing while the player gets another ball.
		if( _waitForBallsCoroutine != null )
		{
			StopCoroutine( _waitForBallsCoroutine );
			_waitForBallsCoroutine = null;
		}

		// ALLOW_INPUT is a static flag that WaitForBalls clears.
		InputManagerBase.ALLOW_INPUT = true;
	}

	public void UpdateAvailableBalls()
	{
		int count = 0;
		// Tolerates calls before Init, such as a Ball reaching the tray before the pool exists;
		// the event then reports 0.
		if( _ballList != null )
		{
			for( int i = 0, length = _ballList.Length; i < length; i++ )
			{
				if( _ballList[i].isAvailable )
				{
					count++;
				}
			}
		}

		if( updateAvailableBallsEvent != null )
		{
			updateAvailableBallsEvent.Invoke( count );
		}
	}

	public void ShowNextBall( Vector3 startPos )
	{
		// Ignored while a ball is held, so repeated touch starts do not take more balls.
		if( _currentBall != null ) return;

		// Takes the first available ball in pool order; with none available nothing happens.
		for( int i = 0, length = _ballList.Length; i < length; i++ )
		{
			if( _ballList[i].isAvailable )
			{
				_currentBall = _ballList[i];
				_currentBall.ShowBall( startPos );
				// ShowBall cleared isAvailable, so the count sent here is one lower.
				UpdateAvailableBalls();
				break;
			}
		}
	}

	public void SendCurrentBall( Vector3 velocity )
	{
		if( _currentBall == null )
			return;

		// The release velocity is corrected by auto-aim from the ball's current hand position;
		// dropping the reference afterwards lets the next touch take another ball.
		_currentBall.SendBall( HandleAutoAim( velocity, _currentBall.transform.position ), _thrownBallTorque );
		_currentBall = null;
	}

	public void UpdateShowCurrentBall( Vector3 pos )
	{
		if( _currentBall == null )
			return;

		_currentBall.UpdateShowCurrentBall( pos );
	}

	public void ResetCurrentBall()
	{
		if( _currentBall == null )
			return;

		// A cancelled ball is parked off-screen and counted as available, not put back on the
		// tray.
		_currentBall.Reset();
		_currentBall = null;
		UpdateAvailableBalls();
	}

	/// <summary>
	/// Blocks input, polls once per frame until every ball is available again, waits one more
	/// frame, then ends the game.
	/// </summary>
	private IEnumerator WaitForBalls()
	{
		InputManagerBase.ALLOW_INPUT = false;

		while( IsBallActive() )
		{
			yield return null;
		}

		yield return null;

		Game.instance.EndGame();
		_waitForBallsCoroutine = null;
	}

	/// <summary>
	/// True while any ball is not available, i.e. held, or thrown and not yet back in the tray or
	/// reset.
	/// </summary>
	private bool IsBallActive()
	{
		for( int i = 0, length = _ballList.Length; i < length; i++ )
		{
			if( !_ballList[i].isAvailable )
			{
				return true;
			}
		}
		return false;
	}
	
	#region Auto Aim
	/// <summary>
	/// Predicts where the released ball lands using projectile motion under Physics.gravity; if
	/// that point is within the assist radius of the hoop or, failing that, of the backboard, the
	/// horizontal velocity is replaced to reach that target in the flight time, while the vertical
	/// component always stays as thrown. Otherwise the input velocity is returned unchanged.
	/// </summary>
	private Vector3	HandleAutoAim( Vector3 inputVelocity, Vector3 ballPos )
	{
		Vector3 velocity = inputVelocity;

		Vector3 hoopPos = Cabinet.instance.GetHoopPosition();
		Vector3 backboardPos = Cabinet.instance.GetBackboardPosition();

		float gravity = Physics.gravity.y;

		// Determine time to ball apex
		float t = -inputVelocity.y / gravity;

		// Determine height at ball apex
		float y = -(inputVelocity.y * inputVelocity.y)/(2f * gravity) + ballPos.y;

		// Determine time ball takes to go from apex to target height
		float t2 = 0;
		// Worked apex: vy = 5 with gravity -9.81 gives t ≈ 0.51 s and a rise of about 1.27 above
		// the release point. The 1.73 threshold on apex height picks which fall height t2 is
		// measured to.
		if( y > 1.73f )
		{	// Use net top as target height
			t2 = Mathf.Sqrt( 2f * ( y - hoopPos.y ) / -gravity );
		}
		else
		{	// Use ground as target height
			// The ground is y = 0, so t2 is the time to fall the full apex height.
			t2 = Mathf.Sqrt( 2f * y / -gravity );
		}

		// Determine total time
		float totalTime = t + t2;

		// Determine ball end pos
		Vector3 endPos = Vector3.zero;

		// Both branches give the same end point, since DetermineArc's last sample is at exactly
		// totalTime; the debug branch also keeps the whole arc for drawing.
		if( Debug.isDebugBuild )
		{
			DetermineArc( ballPos, inputVelocity, totalTime, gravity, _linePoints );
			endPos = _linePoints[ pointCount - 1 ];
		}
		else
		{
			endPos = ballPos + ( inputVelocity * totalTime );
			endPos.y = ballPos.y + ( inputVelocity.y * totalTime ) + ( .5f * gravity * ( totalTime * totalTime ) );
		}

		// Determine z endpos
		float zTime = ( hoopPos.z - ballPos.z ) / inputVelocity.z;
		// centerPos is where the arc crosses the hoop's z plane; it is used only for the debug
		// line below.
		Vector3 centerPos = ballPos + ( inputVelocity * zTime );
		centerPos.y = ballPos.y + ( inputVelocity.y * zTime ) + ( .5f * gravity * ( zTime * zTime ) );

		// Visualize
		if( Debug.isDebugBuild )
		{
			Debug.DrawLine( new Vector3( centerPos.x, hoopPos.y, centerPos.z ), centerPos, Color.red, 5f);
		}


		// Squared distances compare directly with the squared assist radius, with no square root.
		float hoopDist = ( hoopPos - endPos ).sqrMagnitude;
		float backboardDist = ( backboardPos - endPos ).sqrMagnitude;

		// The hoop is tested first, so when both targets are in range the hoop wins; with a radius
		// of 0 neither branch can run.
		if( hoopDist < _aimAssistDistSquared )
		{	// Auto-aim at the center of the hoop
			Vector3 distVec = hoopPos - ballPos;
			distVec.y = 0;

			// Slightly favor shot past the hoop center
			distVec = distVec + 
			          distVec.normalized * _hoopAimOffset;

			// Horizontal velocity is derived from distVec and totalTime through Quotient; the
			// flight time stays the same, so only direction and horizontal speed change.
			velocity = distVec.Quotient( totalTime );

			// Don't mess with ball speed
			velocity.y = inputVelocity.y;
			
			if( Debug.isDebugBuild )
			{
				DetermineArc( ballPos, velocity, totalTime, gravity, _finalPoints );
			}
		}
		else if( backboardDist < _aimAssistDistSquared )
		{	// Auto-aim at the center of the backboard
			// determine totalTime to target ball to hit the backboard
			t2 = Mathf.Sqrt( 2f * ( y - backboardPos.y ) / -gravity );
			// The backboard target uses its own fall time, from the apex down to backboard height.
			totalTime = t + t2;
			
			// Set direction
			Vector3 distVec = backboardPos - ballPos;
			distVec.y = 0;

			velocity = distVec.Quotient( totalTime );

			// Don't mess with ball speed
			velocity.y = inputVelocity.y;

			if( Debug.isDebugBuild )
			{
				DetermineArc( ballPos, velocity, totalTime, gravity, _finalPoints );
			}
		}
		else
		{
			// With no correction, the corrected arc is zeroed so the previous throw's corrected
			// arc no longer shows.
			if( _finalPoints != null )
			{	// reset
				for( int i = 0; i < pointCount; i++ )
					_finalPoints[i] = Vector3.zero;
			}
		}

		return velocity;
	}

	/// <summary>
	/// Fills points with pointCount samples evenly spaced from time 0 to t, with a as vertical
	/// acceleration; with 20 points, sample i is at i/19 of t, so the last is exactly t. points
	/// must hold at least pointCount entries.
	/// </summary>
	private void DetermineArc( Vector3 ballPos, Vector3 inputVelocity, float t, float a, Vector3[] points )
	{
		for( int i = 0, j = pointCount - 1; i < pointCount; i++ )
		{
			float time = (float) i / j * t;
			Vector3 point = ballPos + ( inputVelocity * time );
			point.y = ballPos.y + ( inputVelocity.y * time ) + ( .5f * a * ( time * time ) );
			points[i] = point;
		}
	}


	private Material								_glLineMat;
	/// <summary>
	/// In debug builds, draws the predicted arc in white and the corrected arc in green, each with
	/// a drop from its end point to y = 0 in yellow or cyan. The editor uses Debug.DrawLine lines
	/// lasting five seconds; player builds draw with GL.
	/// </summary>
	public void OnPostRender()
	{
		if( !Debug.isDebugBuild ) return;
		
		if( Application.isEditor )
		{
			if( _linePoints != null && _linePoints.Length > 2 )
			{
				for( int i = 1, length = _linePoints.Length; i < length; i++ )
				{
					Debug.DrawLine( _linePoints[i-1], _linePoints[i], Color.white, 5f );
				}
				
				int lastIndex = _linePoints.Length - 1;
				Debug.DrawLine( new Vector3( _linePoints[lastIndex].x, 0, _linePoints[lastIndex].z ), _linePoints[lastIndex], Color.yellow, 5f );
			}
			
			if( _finalPoints != null && _finalPoints.Length > 2 )
			{
				for( int i = 1, length = _finalPoints.Length; i < length; i++ )
				{
					Debug.DrawLine( _finalPoints[i-1], _finalPoints[i], Color.green, 5f );
				}
				
				int lastIndex = _finalPoints.Length - 1;
				Debug.DrawLine( new Vector3( _finalPoints[lastIndex].x, 0, _finalPoints[lastIndex].z ), _finalPoints[lastIndex], Color.cyan, 5f );
			}
		}
		else
		{
			GL.PushMatrix();
			_glLineMat.SetPass( 0 );
			// GL.LINES takes vertices in pairs, so each segment pushes its start and end.
			GL.Begin( GL.LINES );
			if( _linePoints != null && _linePoints.Length > 2 )
			{
				GL.Color( Color.white );
				for( int i = 1, length = _linePoints.Length; i < length; i++ )
				{
					GL.Vertex( _linePoints[i-1] );
					GL.Vertex( _linePoints[i] );
				}
				
				int lastIndex = _linePoints.Length - 1;
				GL.Color( Color.yellow );
				GL.Vertex3( _linePoints[lastIndex].x, 0, _linePoints[lastIndex].z );
				GL.Vertex( _linePoints[lastIndex] );
			}
			
			if( _finalPoints != null && _finalPoints.Length > 2 )
			{
				GL.Color( Color.green );
				for( int i = 1, length = _finalPoints.Length; i < length; i++ )
				{
					GL.Vertex( _finalPoints[i-1] );
					GL.Vertex( _finalPoints[i] );
				}
				
				int lastIndex = _finalPoints.Length - 1;
				GL.Color( Color.cyan );
				GL.Vertex3( _finalPoints[lastIndex].x, 0, _finalPoints[lastIndex].z );
				GL.Vertex( _finalPoints[lastIndex] );
			}
			GL.End();
			GL.PopMatrix();
		}
	}
	#endregion
}
