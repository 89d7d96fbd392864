/*
 * Keeps a player's running totals as fifteen long counters and records whether any of them has
 * changed. Every property setter writes its backing field and raises one shared dirty flag, but
 * only when the new value differs from the old one. Callers can poll GetIsDirty to learn whether
 * anything changed, then lower the flag with SetIsDirty(false). Clear and CopyFrom write the
 * backing fields directly rather than through the setters. CopyFrom ends by lowering the flag,
 * while Clear leaves the flag as it was.
 */
using UnityEngine;


public class LifeTimeTotalData{
	private long _gamesPlayed;
	public long gamesPlayed{
		get{
			return _gamesPlayed;
		}
		set{
			// Comparing first means rewriting an equal value, such as setting gamesPlayed to 7
			// when it is already 7, leaves the dirty flag unchanged.
			if(_gamesPlayed != value){
				_gamesPlayed = value;
				_isDirty = true;
			}
		}
	}//gamesPlayed

	private long _totalCurrency;
	public long totalCurrency{
		get{
			return _totalCurrency;
		}
		set{
			if(_totalCurrency != value){
				_totalCurrency = value;
				_isDirty = true;
			}
		}
	}//totalCurrency

	private long _totalScore;
	public long totalScore{
		get{
			return _totalScore;
		}
		set{
			if(_totalScore != value){
				_totalScore = value;
				_isDirty = true;
			}
		}
	}//totalScore

	private long _totalSwishes;
	public long totalSwishes{
		get{
			return _totalSwishes;
		}
		set{
			if(_totalSwishes != value){
				_totalSwishes = value;
				_isDirty = true;
			}
		}
	}//totalSwishes

	private long _totalBackboards;
	public long totalBackboards{
		get{
			return _totalBackboards;
		}
		set{
			if(_totalBackboards != value){
				_totalBackboards = value;
				_isDirty = true;
			}
		}
	}//totalBackboards

	private long _totalAirballs;
	public long totalAirballs{
		get{
			return _totalAirballs;
		}
		set{
			if(_totalAirballs != value){
				_totalAirballs = value;
				_isDirty = true;
			}
		}
	}//totalAirballs

	private long _totalBricks;
	public long totalBricks{
		get{
			return _totalBricks;
		}
		set{
			if(_totalBricks != value){
				_totalBricks = value;
				_isDirty = true;
			}
		}
	}//totalBricks

	private long _totalBaskets;
	public long totalBaskets{
		get{
			return _totalBaskets;
		}
		set{
			if(_totalBaskets != value){
				_totalBaskets = value;
				_isDirty = true;
			}
		}
	}//totalBaskets

	private long _totalMisses;
	public long totalMisses{
		get{
			return _totalMisses;
		}
		set{
			if(_totalMisses != value){
				_totalMisses = value;
				_isDirty = true;
			}
		}
	}//totalMisses

	private long _totalRimShots;
	public long totalRimShots{
		get{
			return _totalRimShots;
		}
		set{
			if(_totalRimShots != value){
				_totalRimShots = value;
				_isDirty = true;
			}
		}
	}//totalRimShots

	private long _onlineWins;
	public long onlineWins{
		get{
			return _onlineWins;
		}
		set{
			if(_onlineWins != value){
				_onlineWins = value;
				_isDirty = true;
			}
		}
	}//onlineWins

	private long _onlineLosses;
	public long onlineLosses{
		get{
			return _onlineLosses;
		}
		set{
			if(_onlineLosses != value){
				_onlineLosses = value;
				_isDirty = true;
			}
		}
	}//onlineLosses

	private long _onlineTies;
	public long onlineTies{
		get{
			return _onlineTies;
		}
		set{
			if(_onlineTies != value){
				_onlineTies = value;
				_isDirty = true;
			}
		}
	}//onlineTies

	private long _onlineDisconnects;
	public long onlineDisconnects{
		get{
			return _onlineDisconnects;
		}
		set{
			if(_onlineDisconnects != value){
				_onlineDisconnects = value;
				_isDirty = true;
			}
		}
	}//onlineDisconnects

	private long _onlineWinStreak;
	public long onlineWinStreak{
		get{
			return _onlineWinStreak;
		}
		set{
			if(_onlineWinStreak != value){
				_onlineWinStreak = value;
				_isDirty = true;
			}
		}
	}//onlineWinStreak

	/// <summary>
	/// All fifteen setters share this flag, and only a change of value raises it. Only CopyFrom or
	/// SetIsDirty(false) lower it.
	/// </summary>
	private bool _isDirty;

	public LifeTimeTotalData(){
	}//LifeTimeTotalData()

	/// <summary>
	/// Zeroes every counter through its backing field, so no setter runs and the dirty flag is not
	/// raised, even when the counters held nonzero values before.
	/// </summary>
	public void Clear(){
		_gamesPlayed = 0;
		_totalCurrency = 0;
		_totalScore = 0;
		_totalSwishes = 0;
		_totalBackboards = 0;
		_totalAirballs = 0;
		_totalBricks = 0;
		_totalBaskets = 0;
		_totalMisses = 0;
		_totalRimShots = 0;
		_onlineWins = 0;
		_onlineLosses = 0;
		_onlineTies = 0;
		_onlineDisconnects = 0;
		_onlineWinStreak = 0;
	}//Clear()

	/// <summary>
	/// Reads each counter from sourceData through its getter and stores it straight into the
	/// matching backing field. The first getter is called without a check, so sourceData must not
	/// be null.
	/// </summary>
	public void CopyFrom(LifeTimeTotalData sourceData){
		_gamesPlayed = sourceData.gamesPlayed;
		_totalCurrency = sourceData.totalCurrency;
		_totalScore = sourceData.totalScore;
		_totalSwishes = sourceData.totalSwishes;
		_totalBackboards = sourceData.totalBackboards;
		_totalAirballs = sourceData.totalAirballs;
		_totalBricks = sourceData.totalBricks;
		_totalBaskets = sourceData.totalBaskets;
		_totalMisses = sourceData.totalMisses;
		_totalRimShots = sourceData.totalRimShots;
		_onlineWins = sourceData.onlineWins;
		_onlineLosses = sourceData.onlineLosses;
		_onlineTies = sourceData.onlineTies;
		_onlineDisconnects = sourceData.onlineDisconnects;
		_onlineWinStreak = sourceData.onlineWinStreak;
		// The copy is treated as matching its source, so the flag is lowered even when the copied
		// values differ from the old ones.
		_isDirty = false;
	}//CopyFrom()

	public bool GetIsDirty(){
		return _isDirty;
	}//GetIsDirty()

	/// <summary>
	/// Lets a caller lower the flag after handling a change, or raise it by hand, for example after
	/// Clear.
	/// </summary>
	public void SetIsDirty(bool dirty){
		_isDirty = dirty;
	}//SetIsDirty()

}//LifeTimeTotalData
