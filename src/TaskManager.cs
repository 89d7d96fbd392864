/*
 * Loads the achievement and leaderboard list from a resource, seeds each achievement with saved
 * progress from SaveLoadManager, and writes progress back to it when asked. QueueReward builds a
 * task's reward, adds it to the inventory and holds it until ShowQueuedRewards passes the batch to
 * the award dialog. LoadTaskData must run before any member that reads the task list.
 */
using System.Collections.Generic;
using AlvaRa;
using Com.Google.Android.Gms.Common.Api;
using GooglePlayGames;
using GooglePlayGames.Native;
using GooglePlayGames.Native.PInvoke;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using ExtremeArcadeBasketball;
using UnityEngine;

public class TaskManager : MonoBehaviour
{
	private static TaskManager _instance;
    private TaskListData _taskListData;

    private List<QueuedReward> _queuedRewards = new List<QueuedReward>();

    public static bool IS_INITIALIZED = false;

	//
	// Singleton
	//
	public static TaskManager instance
	{
		get
		{
			if(_instance == null)
			{
                _instance = new GameObject("TaskManager").AddComponent<TaskManager>();
                DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
    }

    /// <summary>
    /// Both read _taskListData, which is null until LoadTaskData runs, so reading them earlier
    /// throws a NullReferenceException.
    /// </summary>
    public List<LeaderboardData> leaderboardData { get { return _taskListData.leaderboardList; } }
    public List<AchievementData> achievementData { get { return _taskListData.achievementList; } }

    /// <summary>
    /// Call this to initialize the TaskManager with loaded data.
    /// </summary>
    public void LoadTaskData()
    {
        _taskListData = Utilities.LoadJDFObjectFromResources<TaskListData>("TaskTracking/TaskListData");

        var saveLoadManager = SaveLoadManager.instance;
        for (int i = 0, iLen = achievementData.Count; i < iLen; ++i)
        {
            achievementData[i].Init(saveLoadManager.LoadAchievementProgress(achievementData[i].id));
            // An already unlocked achievement is reported at full progress 1 and its listeners are
            // switched off, so later gameplay events no longer move it.
            if(saveLoadManager.HasUnlockedAchievement(achievementData[i].id))
            {
                achievementData[i].ReportProgress(1);
                achievementData[i].DisableEventListeners();
            }
        }
    }
    public void Reset()
    {
        for (int i = 0, iLen = achievementData.Count; i < iLen; ++i)
        {
            achievementData[i].Reset();
        }
    }

    /// <summary>
    /// Shows the queued rewards and clears the queue.
    /// </summary>
    public void ShowQueuedRewards()
    {
        AwardDialogModel.ShowRewards(_queuedRewards);
        // The shown list goes to the dialog; the field is set to null rather than cleared, and
        // QueueReward starts a fresh list for the next reward.
        _queuedRewards = null;
    }

    public void QueueReward(TaskData sender)
    {
        // Listeners are switched off first so later events no longer reach this task.
        sender.DisableEventListeners();

        if (_queuedRewards == null)
        {
            _queuedRewards = new List<QueuedReward>();
        }

        // Only DEFAULT_MOD is handled; any other reward type queues nothing.
        switch (sender.taskReward.rewardType)
        {
            case TaskReward.REWARD_TYPE.DEFAULT_MOD:
                {
                    var item = ItemGenerationData.instance.GenerateDefaultMod();
                    ItemManager.instance.AddInventoryItem(item, true);

                    var queuedItem = new QueuedReward();
                    queuedItem.reward = item;
                    queuedItem.rewardType = sender.taskReward.rewardType;
                    queuedItem.aspect = 0.715f;
                    _queuedRewards.Add(queuedItem);
                }
                break;
        }
    }

	public string GetLeaderboardID(TaskData.GAME_TYPE gameType, TaskData.TASK_TRACK_TYPE trackType, TaskRequirement.TASK_REQUIREMENT observedType)
	{
		var googlePlayID = string.Empty;
                var leaderboards = leaderboardData;
                // The first leaderboard matching all three fields wins; with no match the result
                // stays string.Empty.
                for (int i = 0, iLen = leaderboards.Count; i < iLen; ++i)
		{
                    var data = leaderboards[i];
			if(data.gameType != gameType || data.trackType != trackType || data.observedData != observedType)
				continue;
			googlePlayID = data.googlePlayID;
			break;
		}
		return googlePlayID;
	}

	/// <summary>
	/// SaveLoadManager calls this on quit before it writes the save file.
	/// </summary>
	public void SaveAchievementProgress()
	{
		SaveLoadManager saveLoadManager = SaveLoadManager.instance;
		for(int i = 0, iLen = achievementData.Count; i < iLen; ++i)
		{
			saveLoadManager.SaveAchievementProgress(achievementData[i]);
		}
	}
}

/// <summary>
/// One pending reward for the award dialog; title and desc default to empty strings rather than
/// null, and aspect defaults to 1.
/// </summary>
public class QueuedReward
{
    public TaskReward.REWARD_TYPE rewardType;
    public object reward;
    public string title = string.Empty;
    public string desc = string.Empty;
    public float aspect = 1f;
}
