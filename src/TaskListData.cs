/*
 * Holds the achievement and leaderboard lists, each starting empty. A setter swaps in a whole new
 * list object, so any caller holding the old list keeps that old list.
 */
using System.Collections.Generic;

public class TaskListData{
	private List<AchievementData> _achievementList = new List<AchievementData>();
	public List<AchievementData> achievementList{
		get{ return _achievementList; }
		set{ _achievementList = value; }
	}//achievementList

	private List<LeaderboardData> _leaderboardList = new List<LeaderboardData>();
	public List<LeaderboardData> leaderboardList{
		get{ return _leaderboardList; }
		set{ _leaderboardList = value; }
	}//leaderboardList
	
	public TaskListData(){
	}//TaskListData()
	
}//TaskListData
