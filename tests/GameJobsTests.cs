/*
 * Drives whole rounds through the host the way a player would, with taps and swipes, and checks
 * scoring, streak multipliers, shot types, ball traits, game over and saving, pause, and
 * achievements. Play boots a fresh host and runs an optional setup before tapping Play, so changed
 * selections apply to that round. It then waits for the round to start and only afterwards
 * subscribes to the shot, score and ball-count events that the checks read. Throw and Drop produce
 * shots. Clock reads the round timer, and ClockTotal adds the time played, so seconds added to a
 * round show up as a jump.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issue 5's jobs: play a round, game over, pause, achievements; and the scoring rules they rest on.
public class GameJobsTests : HostTest
{
	/// <summary>
	/// These lists are filled by the handlers that Play adds once the round has started: every shot
	/// type, every score increment and every available-ball count.
	/// </summary>
	readonly List<ShotType> shots = new List<ShotType>();
	readonly List<int> points = new List<int>(), ballsLeft = new List<int>();

	/// <summary>A new run: boots, lets setup choose, taps Play and waits for the round to start.</summary>
	void Play(Action setup = null)
	{
		Boot();
		setup?.Invoke();
		Assert.True(host.Tap("Play"));
		// Polls at most fifty times, 0.1 seconds apart, for the round to begin, then asserts that
		// it did.
		for(int i = 0; i < 50 && !Game.instance.gameStarted; i++) host.Wait(0.1f);
		Assert.True(Game.instance.gameStarted);
		// Subscribing only after the round starts keeps anything raised during boot or setup out
		// of the lists.
		TaskEventDispatcher.onRegisterShotEvent += (sender, shot) => shots.Add(shot);
		Game.instance.onIncrementScoreEvent += points.Add;
		BallManager.updateAvailableBallsEvent += ballsLeft.Add;
	}

	/// <summary>A straight upward swipe from the bottom of the screen to its centre.</summary>
	void Throw() { host.Swipe(384, 112, 384, 512); }

	/// <summary>
	/// Looks a Text up by both its object name and its parent's name, because names such as Score
	/// occur under both GameActive and GameOverView; First throws if nothing matches.
	/// </summary>
	static string Text(string parent, string name) { return EngineHost.AllObjects.First(o => o.name == name && o.transform.parent.name == parent).GetComponent<Text>().text; }
	/// <summary>
	/// Counts down from the mode's round time while the round plays, as the checks of a clock below
	/// its start value show.
	/// </summary>
	static float Clock { get { return Build.Get<float>(Game.instance, "_currentRoundStatus"); } }
	/// <summary>The clock plus the time played: it changes only when time is added.</summary>
	static float ClockTotal { get { return Clock + Time.time; } }

	void WaitForGameOver()
	{
		// Makes up to 60 one-second waits for the game-over model to become active, then one more
		// second before the game-over view must appear in the description.
		for(int i = 0; i < 60 && !GameOverModel.instance._isActive; i++) host.Wait(1);
		host.Wait(1);
		Assert.Contains("== GameOverView ==", host.Describe());
	}

	/// <summary>Drops an idle ball from above the point, through whatever lies below it.</summary>
	ShotType Drop(float x, float z)
	{
		// Takes the first available ball, inactive ones included; First throws if every ball is in
		// use.
		Ball ball = BallManager.instance.GetComponentsInChildren<Ball>(true).First(b => b.isAvailable);
		ball.ShowBall(new Vector3(x, 3, z));
		ball.SendBall(Vector3.zero, Vector3.zero);
		// Counting before the wait means the method returns only a single new shot: with 2 shots
		// before, 3 after returns the last one, while 2 or 4 after give None.
		int count = shots.Count;
		host.Wait(1.5f);
		return shots.Count == count + 1 ? shots.Last() : ShotType.None;
	}

	[Fact]
	public void PlayARoundThrowScoreMissAndBallsComeBack()
	{
		Play();
		Assert.Equal("Cabinet_Arcade(Clone)", Cabinet.instance.name);
		Assert.Equal(GameType.STATIC_HOOP | GameType.TIME_BASED, Cabinet.instance.selectedModeSettings.gameType);
		Assert.All(BallManager.instance.GetComponentsInChildren<Ball>(true), b => Assert.Equal("Ball_Classic(Clone)", b.name));
		Assert.Equal(30, Cabinet.instance.selectedModeSettings.roundTime);
		// Some time passes between the Play tap and the start, so the 30-second clock is only
		// checked to lie within 28 to 30; the HUD shows its whole part, so 29.6 reads "29".
		float clock = Clock;
		Assert.InRange(clock, 28, 30);
		Assert.Equal(((int) clock).ToString(), Text("GameActive", "Time"));
		// Ball1 to Ball8 are the HUD's ball icons; three of them are active and white, matching
		// the 3 that the ball count reports after a throw.
		Graphic[] icons = Enumerable.Range(1, 8).Select(i => EngineHost.AllObjects.First(o => o.name == "Ball" + i).GetComponent<Graphic>()).ToArray();
		Assert.Equal(3, icons.Count(i => i.gameObject.activeSelf && i.color.Equals(Color.white)));

		Throw();
		// The straight swipe from Throw is a swish, worth 12 at the start of a streak.
		Assert.Equal(new[] { ShotType.Hit | ShotType.Swish }, shots);
		Assert.Equal("12", Text("GameActive", "Score"));
		// The thrown ball leaves the count at 2 and its return brings it back to 3; only the last
		// two reports are compared.
		Assert.Equal(new[] { 2, 3 }, ballsLeft.Skip(ballsLeft.Count - 2));
		Assert.Equal(3, icons.Count(i => i.gameObject.activeSelf && i.color.Equals(Color.white)));
		// The throw's flight and the ball's return take more than 3 seconds off the round clock.
		Assert.True(Clock < clock - 3);

		// A swipe that starts at mid-screen rather than at the bottom is scored as a miss.
		host.Swipe(384, 500, 384, 1000);
		// Only the Miss flag is checked, whatever other flags come with it.
		Assert.Equal(ShotType.Miss, shots.Last() & ShotType.Miss);
		Assert.Equal(0, Game.instance.currentScoreStreak);
		Assert.Equal("12", Text("GameActive", "Score"));
		Assert.Equal(3, ballsLeft.Last());
	}

	[Fact]
	public void OtherBallsStillScoreWhenOneBallIsDestroyed()
	{
		Play();
		UnityEngine.Object.Destroy(BallManager.instance.GetComponentsInChildren<Ball>(true).Last().gameObject);
		// One short wait so the destroyed ball is gone before the throw.
		host.Wait(0.1f);
		Throw();
		Assert.Equal(new[] { ShotType.Hit | ShotType.Swish }, shots);
		Assert.Equal("12", Text("GameActive", "Score"));
	}

	[Fact]
	public void StreakMultipliersAtThreeAndSixThenTheRoundAdvances()
	{
		Play();
		// With the clock at 29 and Time.time at 1 the total is 30; ten seconds of play make them
		// 19 and 11, still 30, so only time added to the round moves the total.
		float total = ClockTotal;
		for(int i = 0; i < 7; i++) Throw();
		// Three made shots raise the streak multiplier by 1.5 and six raise it again: 12 × 3 + 18
		// × 3 + 27 = 117.
		Assert.Equal(new[] { 12, 12, 12, 18, 18, 18, 27 }, points);
		Assert.Equal("117", Text("GameActive", "Score"));
		// After the seventh shot the mode is in its second round, whose base score is 20.
		Assert.Equal(1, Cabinet.instance.selectedModeSettings.currentRoundIndex);
		Assert.Equal(20, Cabinet.instance.selectedModeSettings.baseScore);
		// Advancing the round adds 10 seconds to the clock, compared to two decimal places.
		Assert.Equal(total + 10, ClockTotal, 2);
	}

	[Fact]
	public void ShotTypeFollowsWhatTheBallTouched()
	{
		Play();
		// Dropping at z = 4 falls clean through; the small offsets below touch the board, the rim
		// or the outside, as the flags show.
		Assert.Equal(ShotType.Hit | ShotType.Swish, Drop(0, 4));
		Assert.Equal(ShotType.Hit | ShotType.Bankshot, Drop(0, 4.2f));
		Assert.Equal(ShotType.Hit | ShotType.Rimshot, Drop(0, 3.74f));
		Assert.Equal(ShotType.Miss | ShotType.Brick, Drop(0.32f, 4));
		Assert.Equal(ShotType.Miss, Drop(0, 4.4f));
		Assert.Equal(ShotType.Miss | ShotType.Airball, Drop(0, 5));
		// Only the three hits score: the swish 12, the bankshot and the rimshot 10 each; the
		// misses add nothing.
		Assert.Equal(new[] { 12, 10, 10 }, points);
	}

	[Fact]
	public void BallMultipliersAndFreezeTimeApply()
	{
		// The traits are set before the Play tap, so the round starts with them.
		Play(() => MainModel.instance.selectedBallData.baseTraits = new BallTraits { ballCount = 3, scoreMultiplier = 2, currencyMultiplier = 2, freezeDuration = 1 });
		float total = ClockTotal;
		Assert.Equal(ShotType.Hit | ShotType.Swish, Drop(0, 4));
		// A score multiplier of 2 doubles the swish from 12 to 24; with a currency multiplier of 2
		// the shot yields 3 currency, where the game-over test gets 2 without this trait.
		Assert.Equal(24, Game.instance.currentScore);
		Assert.Equal(3, Game.instance.currentCurrency);
		// A freeze of 1 second stops the clock while Time.time goes on, so ClockTotal rises by
		// exactly 1.
		Assert.Equal(total + 1, ClockTotal, 2);
	}

	[Fact]
	public void MovingModeOnTheStreetCabinetAdvancesOnTime()
	{
		Play(() =>
		{
			MainModel.instance.selectedCabinetData = ItemManager.instance.GetCabinetFromID("cabinet_street");
			MainModel.instance.selectedCabinetMode = CabinetMode.Moving;
		});
		Assert.Equal("Cabinet_Street(Clone)", Cabinet.instance.name);
		float total = ClockTotal;
		// With no shots at all, 21 seconds move the moving mode to its second round and add 5
		// seconds to the clock.
		host.Wait(21);
		Assert.Equal(1, Cabinet.instance.selectedModeSettings.currentRoundIndex);
		Assert.Equal(total + 5, ClockTotal, 2);
		Assert.Equal(ShotType.Hit | ShotType.Swish, Drop(0, 4));
		// After that advance the same swish is worth 24, twice the first round's 12.
		Assert.Equal(24, Game.instance.currentScore);
	}

	[Fact]
	public void GameOverShowsScoreSavesReportsAndOffersPlayAgainAndMainMenu()
	{
		Play(() => SocialPlatforms.instance.HandleSignIn());
		// The coin balance before the round is read from the save, since the save need not start
		// at zero.
		long coins = SaveLoadManager.instance.currency;
		Throw();
		WaitForGameOver();
		Assert.Equal("12", Text("GameOverView", "Score"));
		Assert.Equal("2", Text("GameOverView", "Currency"));
		SaveLoadManager save = SaveLoadManager.instance;
		Assert.Equal((coins + 2, 2L, 12L, 1L), (save.currency, save.totalCurrency, save.totalScore, save.gamesPlayed));
		Assert.Equal(1, Build.Get<int>(AdNetworkManager.instance, "_gamesPlayed"));
		// ShowLeaderboards writes the boards to Console.Out; the output is captured, and the
		// finally block restores the console even if the call throws.
		TextWriter console = Console.Out;
		var shown = new StringWriter();
		Console.SetOut(shown);
		try { SocialPlatforms.instance.ShowLeaderboards(); }
		finally { Console.SetOut(console); }
		// Each board appears as its id followed by the value reported for it.
		foreach(string board in new[] { "lb_static_score 12", "lb_static_currency 2", "lb_total_score 12", "lb_total_currency 2" }) Assert.Contains(board, shown.ToString());

		// Taps Continue for as long as one is offered, at most ten times, to get past any screens
		// in front of the game-over buttons.
		for(int i = 0; i < 10 && host.Tap("Continue"); i++) { }
		Assert.True(host.Tap("PlayAgain"));
		Assert.DoesNotContain("GameOverView", host.Describe());
		Assert.True(Game.instance.gameStarted);
		Assert.Equal("0", Text("GameActive", "Score"));
		Assert.InRange(Clock, 28, 30);
		Assert.Contains("== HUDView ==", host.Describe());
		WaitForGameOver();
		Assert.True(host.Tap("MainMenu"));
		Assert.True(MainMenuModel.instance._isActive);

		// After a new boot the totals stay the same, because the second game scored nothing; only
		// gamesPlayed has risen, to 2.
		Boot();
		Assert.Equal((coins + 2, 2L, 12L, 2L), (SaveLoadManager.instance.currency, SaveLoadManager.instance.totalCurrency, SaveLoadManager.instance.totalScore, SaveLoadManager.instance.gamesPlayed));
	}

	[Fact]
	public void PauseStopsClockAndInputResumeRestartAndQuit()
	{
		Play();
		Assert.True(host.Tap("Pause"));
		Assert.Contains("== PauseView ==", host.Describe());
		float clock = Clock;
		Throw();
		// While paused, the swipe neither moves the clock nor registers a shot.
		Assert.Equal(clock, Clock);
		Assert.Empty(shots);
		Assert.True(host.Slide("MusicVolume", 0.3f));
		Assert.True(host.Slide("SoundVolume", 0.4f));
		// The pause menu's volume sliders are stored in PlayerPrefs under the Globals keys.
		Assert.Equal((0.3f, 0.4f), (PlayerPrefs.GetFloat(Globals.MUSIC_VOLUME_KEY), PlayerPrefs.GetFloat(Globals.SOUND_VOLUME_KEY)));

		Assert.True(host.Tap("Resume"));
		Assert.Equal(1, Time.timeScale);
		Throw();
		Assert.Equal("12", Text("GameActive", "Score"));
		Assert.True(Clock < clock - 3);

		Assert.True(host.Tap("Pause"));
		Assert.True(host.Tap("Restart"));
		Assert.Equal("0", Text("GameActive", "Score"));
		Assert.InRange(Clock, 28, 30);
		Assert.Contains("== HUDView ==", host.Describe());

		Assert.True(host.Tap("Pause"));
		Assert.True(host.Tap("Quit"));
		Assert.Contains("Quit this game and return to the menu?", host.Describe());
		Assert.True(host.Tap("OK"));
		host.Wait(2);
		Assert.True(MainMenuModel.instance._isActive);
		// Quitting from the pause menu also leaves timeScale at 1.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void AchievementsUnlockOnceRewardAndPersist()
	{
		Play(() => SocialPlatforms.instance.HandleSignIn());
		int mods = ItemManager.instance.modInventory.Count;
		for(int i = 0; i < 4; i++) Throw();
		// The four throws unlock three achievements, and each one adds a mod whose cost matches
		// its generated total.
		Assert.Equal(mods + 3, ItemManager.instance.modInventory.Count);
		Assert.All(ItemManager.instance.modInventory, mod => Assert.Equal(ItemGenerationData.instance.GetTotalModCost(mod), mod.pointCost));
		WaitForGameOver();
		Assert.Contains("== AwardView ==", host.Describe());
		Assert.True(host.Tap("Continue"));
		// Exactly one collectable item is shown under the award view, found through its
		// grandparent.
		Assert.Single(EngineHost.AllObjects, o => o.GetComponent<CollectableSelectableItem>() != null && o.transform.parent?.parent?.name == "AwardView");
		SaveLoadManager save = SaveLoadManager.instance;
		Assert.True(new[] { 1, 2, 3 }.All(save.HasUnlockedAchievement));
		Assert.False(save.HasUnlockedAchievement(4));
		// These values match achievement 4 following total score out of 100 (12 + 12 + 12 + 18 =
		// 54 gives 0.54) and achievement 5 rising by 0.2 per game.
		Assert.Equal(0.54, save.LoadAchievementProgress(4)[0], 6);
		Assert.Equal(0.2, save.LoadAchievementProgress(5)[0], 6);

		Play();
		// A new run reads back the unlocks and progress, and grants no mods again.
		Assert.Equal(mods + 3, ItemManager.instance.modInventory.Count);
		Assert.True(SaveLoadManager.instance.HasUnlockedAchievement(1));
		Assert.Equal(0.54, TaskManager.instance.achievementData.First(a => a.id == 4).GetNormalizedProgress(), 6);
		Throw();
		WaitForGameOver();
		Assert.Equal(mods + 3, ItemManager.instance.modInventory.Count);
		Assert.DoesNotContain("AwardView", host.Describe());
		// One more swish of 12 takes achievement 4 from 0.54 to 0.66; a second game takes
		// achievement 5 to 0.4.
		Assert.Equal(0.66, SaveLoadManager.instance.LoadAchievementProgress(4)[0], 6);
		Assert.Equal(0.4, SaveLoadManager.instance.LoadAchievementProgress(5)[0], 6);
	}

	[Fact]
	public void MadeAndMissedShotCountsTakeOnlyTheirOwnShots()
	{
		Play();
		AchievementData[] tasks = new[] { TaskRequirement.TASK_REQUIREMENT.MAKE_SHOTS, TaskRequirement.TASK_REQUIREMENT.MISS_SHOTS }.Select(r =>
		{
			// Each task needs 4 shots of its own kind; Init(null) starts it listening.
			var task = new AchievementData { requirements = { new TaskRequirement { requirement = r, requirementValue = "4", isNumberRequirement = true } } };
			task.Init(null);
			return task;
		}).ToArray();
		Throw();
		host.Swipe(384, 500, 384, 1000);
		Throw();
		double[] progress = tasks.Select(t => t.GetNormalizedProgress()).ToArray();
		// Progress is read first, and the listeners are removed before the asserts, so a failing
		// assert leaves no task subscribed.
		foreach(AchievementData task in tasks) task.DisableEventListeners();
		// Two made shots out of 4 give 0.5, and the single miss gives 0.25.
		Assert.Equal(new[] { 0.5, 0.25 }, progress);
	}

	[Fact]
	public void SingleGameProgressStartsOverWithEachGame()
	{
		Play();
		Throw();
		Throw();
		AchievementData streak = TaskManager.instance.achievementData.First(a => a.id == 3);
		Assert.True(streak.GetNormalizedProgress() > 0);
		WaitForGameOver();
		for(int i = 0; i < 10 && host.Tap("Continue"); i++) { }
		Assert.True(host.Tap("PlayAgain"));
		// The streak achievement's progress is back at 0 once the next game starts.
		Assert.Equal(0, streak.GetNormalizedProgress());
	}
}
