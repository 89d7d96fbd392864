/// <summary>
/// Holds one leaderboard's game type, internal and Google Play ids, tracking mode and the
/// requirement it observes.
/// </summary>
public class LeaderboardData
{
	public TaskData.GAME_TYPE gameType;

	public string internalID = string.Empty;

	public string googlePlayID = string.Empty;

	public TaskData.TASK_TRACK_TYPE trackType = TaskData.TASK_TRACK_TYPE.SINGLE_GAME;

	public TaskRequirement.TASK_REQUIREMENT observedData = TaskRequirement.TASK_REQUIREMENT.EARN_POINTS;

	public LeaderboardData()
	{
	}
}
