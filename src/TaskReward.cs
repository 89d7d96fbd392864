/// <summary>
/// Pairs a reward kind with a free-form string value, defaulting to NONE and an empty string;
/// nothing here parses the value or grants the reward.
/// </summary>
public class TaskReward{
	public enum REWARD_TYPE{
		NONE,
		CURRENCY,
		ITEM,
		DEFAULT_MOD
	}//REWARD_TYPE

	private REWARD_TYPE _rewardType;
	public REWARD_TYPE rewardType{
		get{ return _rewardType; }
		set{ _rewardType = value; }
	}//rewardType
	
	private string _rewardValue = string.Empty;
	public string rewardValue{
		get{ return _rewardValue; }
		set{ _rewardValue = value; }
	}//rewardValue
	
	public TaskReward(){
	}//TaskReward()
	
}//TaskReward
