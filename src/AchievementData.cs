/// <summary>
/// An achievement task that also carries per-platform ids, although only the Google Play id is
/// passed when progress is reported. Reporting sends the normalized value to SocialPlatforms and
/// claims the task at 1.0 or more. Claiming queues a reward only if SaveLoadManager has not
/// recorded the unlock yet, then records it, so repeated claims queue nothing more.
/// </summary>
public class AchievementData : TaskData
{
    private string _googlePlayID = string.Empty;
    private string _appleID = string.Empty;

    public string googlePlayID
    {
        get { return _googlePlayID; }
        set { _googlePlayID = value; }
    }

    public string appleID
    {
        get { return _appleID; }
        set { _appleID = value; }
    }

    public override void ClaimTask()
    {
        if (!SaveLoadManager.instance.HasUnlockedAchievement(id))
        {
            TaskManager.instance.QueueReward(this);
        }

        SaveLoadManager.instance.UnlockAchievement(id);
    }

    public override void ReportProgress()
    {
        ReportProgress(GetNormalizedProgress());
    }

    public override void ReportProgress(double normalizedProgress)
    {
        SocialPlatforms.instance.ReportProgress(normalizedProgress, _googlePlayID);

        if(normalizedProgress >= 1.0)
        {
            ClaimTask();
        }
    }
}
