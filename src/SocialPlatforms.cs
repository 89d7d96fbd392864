/*
 * The game's sign-in, leaderboards and achievements over Play Games. Init marks the platform ready
 * and reports the sign-in status; HandleSignIn signs the player in or out. Scores go to leaderboards
 * by id, normalized achievement progress (0 to 1) is reported in percent.
 */
using System;
using UnityEngine;
using GooglePlayGames;

public class SocialPlatforms : MonoBehaviour
{
	static SocialPlatforms _instance;

	public static event Action<bool> onSignInStatusChangedEvent;

	readonly PlayGamesPlatform _playGames = new PlayGamesPlatform();
	bool _initialized;

	public static SocialPlatforms instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new GameObject("SocialPlatforms").AddComponent<SocialPlatforms>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}

	public static bool intiialized { get { return _instance != null && _instance._initialized; } }

	public bool signedIn { get { return _playGames.IsAuthenticated(); } }

	public void Init()
	{
		_initialized = true;
		RaiseSignInStatusChanged();
	}

	public void HandleSignIn()
	{
		if(signedIn)
			_playGames.SignOut();
		else
			_playGames.Authenticate();
		RaiseSignInStatusChanged();
	}

	public string GetUserName() { return _playGames.userName; }

	public void ReportScore(long score, string leaderboardID) { _playGames.ReportScore(score, leaderboardID); }

	public void ReportProgress(double normalizedProgress, string achievementID) { _playGames.ReportProgress(achievementID, normalizedProgress * 100.0); }

	public void ShowLeaderboards() { _playGames.ShowLeaderboardUI(); }

	public void ShowAchievements() { _playGames.ShowAchievementsUI(); }

	void RaiseSignInStatusChanged()
	{
		if(onSignInStatusChangedEvent != null)
			onSignInStatusChangedEvent(signedIn);
	}
}
