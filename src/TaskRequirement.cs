/*
 * Tracks one condition of a task: a target held as a string, parsed to a number for numeric
 * requirements, and a progress number measured against that target. Enabling listeners subscribes
 * a handler to the static TaskEventDispatcher event that fits the requirement kind. Each handler
 * updates progress, forwards the event through the owning TaskData when that task forwards to all
 * requirements, and then asks the task to report progress. Init must run before listeners are
 * enabled, since every handler reads the owning task.
 */
using System;

public class TaskRequirement{
	public enum TASK_REQUIREMENT{
		NONE,
		EARN_POINTS,
		MAKE_SHOTS,
		MISS_SHOTS,
		PLAY_GAMES,
		EARN_CURRENCY_PLAY,
		EARN_CURRENCY_SELL,
		USE_ITEM,
		GET_ITEM,
		COLLECTION_COUNT,
		SHOT_TYPE,
		BALL_COUNT,
		MAX
	}//TASK_REQUIREMENT

	private TASK_REQUIREMENT _requirement;
	public TASK_REQUIREMENT requirement{
		get{ return _requirement; }
		set{ _requirement = value; }
	}//requirement

	private string _requirementValue = string.Empty;
	public string requirementValue{
		get{ return _requirementValue; }
		set{ _requirementValue = value; }
	}//requirementValue

	private double _requirementProgressNumber;
	private string _requirementProgress = string.Empty;

	private bool _isNumberRequirement;
	public bool isNumberRequirement{
		get{ return _isNumberRequirement; }
		set{ _isNumberRequirement = value; }
	}//isNumberRequirement

	/// <summary>
	/// Defaults to 1, so a non-numeric requirement reaches full progress when its progress number
	/// is 1, which SetProgress(string) sets on a match.
	/// </summary>
	private double _requirementValueNumber = 1;

	private TaskData _taskData;
	
	public TaskRequirement(){
	}//TaskRequirement()

	/// <summary>
	/// Parses the target only for numeric requirements. A failed parse sets the target to 0,
	/// because double.TryParse writes 0 on failure.
	/// </summary>
	public void Init(TaskData taskData){
		_taskData = taskData;

		if(_isNumberRequirement){
			double.TryParse(_requirementValue, out _requirementValueNumber);
		}
	}//Init()
	
	public void Reset(){
		_requirementProgressNumber = 0;
		_requirementProgress = string.Empty;
	}//Reset()
	
	/// <summary>
	/// Divides progress by the target and caps the result at 1: 30 against a target of 20 gives 1,
	/// and 5 against 20 gives 0.25.
	/// </summary>
	public double GetNormalizedProgress(){
		double progress = _requirementProgressNumber / _requirementValueNumber;
		return progress > 1 ? 1 : progress;
	}//GetNormalizedProgress()

	public void IncrementProgress(double increment){
		_requirementProgressNumber += increment;
	}//IncrementProgress()

	/// <summary>
	/// Treats the target as a bit mask. If the shot shares any bit with it, progress jumps to the
	/// full target, otherwise to 0; with target 6 and shot value 2, 6 &amp; 2 is 2, so progress
	/// becomes 6.
	/// </summary>
	public void SetProgress(ShotType shotType){
		_requirementProgressNumber = ((int)_requirementValueNumber & (int)shotType) > 0 ? _requirementValueNumber : 0;
	}//SetProgress()

	public void SetProgress(double number){
		_requirementProgressNumber = number;
	}//SetProgress()

	public void SetProgress(string val){
		_requirementProgress = val;
		_requirementProgressNumber = _requirementProgress == _requirementValue ? 1 : 0;
	}//SetProgress()

	/// <summary>
	/// Reverses GetNormalizedProgress: with a target of 50, a saved value of 0.4 restores progress
	/// 20.
	/// </summary>
	public void SetNormalizedProgress(double progress){
		_requirementProgressNumber = _requirementValueNumber * progress;
	}//SetNormalizedProgress()

	/// <summary>
	/// Adding the same handler twice makes it run twice per event, so each enable should follow a
	/// disable. Removing a handler that was never added does nothing.
	/// </summary>
	public void EnableEventListeners(bool enable){
		if(enable){
			EnableEventListeners();
		}else{
			DisableEventListeners();
		}
	}//EnableEventListeners()

	/// <summary>
	/// Kinds without a case here, such as NONE, GET_ITEM and EARN_CURRENCY_SELL, never subscribe.
	/// Their progress changes only through direct calls such as SetNormalizedProgress.
	/// </summary>
	private void EnableEventListeners(){
		switch(_requirement){
			case TASK_REQUIREMENT.EARN_CURRENCY_PLAY:
				TaskEventDispatcher.onIncrementCurrencyPlayEvent += IncrementCount;
				break;
			
			case TASK_REQUIREMENT.PLAY_GAMES:
				TaskEventDispatcher.onIncrementGamesPlayedEvent += IncrementCount;
				break;
			
			case TASK_REQUIREMENT.EARN_POINTS:
				TaskEventDispatcher.onIncrementScoreEvent += IncrementCount;
				break;
			
			case TASK_REQUIREMENT.USE_ITEM:
				TaskEventDispatcher.onUseItemEvent += UseItem;
				break;
			
			case TASK_REQUIREMENT.COLLECTION_COUNT:
				TaskEventDispatcher.onUpdateInventoryCountEvent += SetCount;
				break;

			case TASK_REQUIREMENT.BALL_COUNT:
				TaskEventDispatcher.onUpdateBallInventoryCountEvent += SetCount;
				break;
			
			case TASK_REQUIREMENT.MAKE_SHOTS:
			case TASK_REQUIREMENT.MISS_SHOTS:
			case TASK_REQUIREMENT.SHOT_TYPE:
				TaskEventDispatcher.onRegisterShotEvent += RegisterShot;
				break;
		}
	}//EnableEventListeners()
	
	/// <summary>
	/// Must mirror the subscribe cases exactly, so that each handler added above is removed.
	/// </summary>
	private void DisableEventListeners(){
		switch(_requirement){
			case TASK_REQUIREMENT.EARN_CURRENCY_PLAY:
				TaskEventDispatcher.onIncrementCurrencyPlayEvent -= IncrementCount;
				break;
				
			case TASK_REQUIREMENT.PLAY_GAMES:
				TaskEventDispatcher.onIncrementGamesPlayedEvent -= IncrementCount;
				break;
				
			case TASK_REQUIREMENT.EARN_POINTS:
				TaskEventDispatcher.onIncrementScoreEvent -= IncrementCount;
				break;
				
			case TASK_REQUIREMENT.USE_ITEM:
				TaskEventDispatcher.onUseItemEvent -= UseItem;
				break;
				
			case TASK_REQUIREMENT.COLLECTION_COUNT:
				TaskEventDispatcher.onUpdateInventoryCountEvent -= SetCount;
				break;
			
			case TASK_REQUIREMENT.BALL_COUNT:
				TaskEventDispatcher.onUpdateBallInventoryCountEvent -= SetCount;
				break;
			
			case TASK_REQUIREMENT.MAKE_SHOTS:
			case TASK_REQUIREMENT.MISS_SHOTS:
			case TASK_REQUIREMENT.SHOT_TYPE:
				TaskEventDispatcher.onRegisterShotEvent -= RegisterShot;
				break;
		}
	}//DisableEventListeners()
	
	/// <summary>
	/// Chooses streak counting or plain counting from the owning task's track type, then forwards
	/// the shot and reports progress.
	/// </summary>
	private void RegisterShot(UnityEngine.Object sender, ShotType shotType){
		if(_taskData.taskTrackType == TaskData.TASK_TRACK_TYPE.CONSECUTIVE){
			RegisterShotConsecutive(shotType);
		}else{
			RegisterShotNormal(shotType);
		}
		
		if(_taskData.passEventToAllRequirements){
			_taskData.PassEventToAllRequirements(this, shotType);
		}
		_taskData.ReportProgress();
	}//RegisterShot()
	
	/// <summary>
	/// SHOT_TYPE uses the mask match. MAKE_SHOTS counts a shot that carries any Hit bit, and
	/// MISS_SHOTS counts a shot that carries any Miss bit.
	/// </summary>
	private void RegisterShotNormal(ShotType shotType){
		if(_requirement == TASK_REQUIREMENT.SHOT_TYPE){
			SetProgress(shotType);
		}else if(((_requirement == TASK_REQUIREMENT.MAKE_SHOTS ? (int)ShotType.Hit : (int)ShotType.Miss) & (int)shotType) > 0){
			IncrementProgress(1);
		}
	}//RegisterShotNormal()
	
	/// <summary>
	/// A miss resets a MAKE_SHOTS streak to 0, and a hit resets a MISS_SHOTS streak to 0. Any other
	/// shot adds 1, which includes every shot for a SHOT_TYPE requirement.
	/// </summary>
	private void RegisterShotConsecutive(ShotType shotType){
		if(_requirement == TASK_REQUIREMENT.MAKE_SHOTS && ((int)ShotType.Miss & (int)shotType) > 0){
			SetProgress(0d);
		}else if(_requirement == TASK_REQUIREMENT.MISS_SHOTS && ((int)ShotType.Hit & (int)shotType) > 0){
			SetProgress(0d);
		}else{
			IncrementProgress(1);
		}
	}//RegisterShotConsecutive()
	
	private void IncrementCount(UnityEngine.Object sender, int increment){
		IncrementProgress(increment);
		
		if(_taskData.passEventToAllRequirements){
			_taskData.PassEventToAllRequirements(this, increment);
		}
		_taskData.ReportProgress();
	}//IncrementCount()
	
	/// <summary>
	/// Replaces progress with the reported count instead of adding to it, so a count of 12 sets
	/// progress to 12 whatever it was before.
	/// </summary>
	private void SetCount(UnityEngine.Object sender, int count){
		SetProgress(count);
		
		if(_taskData.passEventToAllRequirements){
			_taskData.PassEventToAllRequirements(this, count);
		}
		_taskData.ReportProgress();
	}//SetCount()
	
	/// <summary>
	/// Progress becomes 1 only when the item id equals the target string and 0 otherwise, so using
	/// a different item later undoes an earlier match.
	/// </summary>
	private void UseItem(UnityEngine.Object sender, string itemID){
		SetProgress(itemID);
		
		if(_taskData.passEventToAllRequirements){
			_taskData.PassEventToAllRequirements(this, itemID);
		}
		_taskData.ReportProgress();
	}//UseItem()
	
}//TaskRequirement
