/*
 * Base class for tasks that own a list of requirements and track their progress. Init restores
 * each requirement's progress from a saved array of normalized values and subscribes event
 * listeners. When passEventToAllRequirements is set, only the first requirement subscribes, and
 * its handlers forward each event to the others through PassEventToAllRequirements.
 * GetFullProgress produces the per-requirement array that Init accepts, and GetNormalizedProgress
 * averages those values. Subclasses supply claiming and progress reporting.
 */
using System;
using System.Collections.Generic;

public abstract class TaskData{
	protected int _id;
	public int id{
		get{ return _id; }
		set{ _id = value; }
	}//id

	protected bool _passEventToAllRequirements;
	public bool passEventToAllRequirements{
		get{ return _passEventToAllRequirements; }
		set{ _passEventToAllRequirements = value; }
	}//passEventToAllRequirements

	protected string _title = string.Empty;
	public string title{
		get{ return _title; }
		set{ _title = value; }
	}//title

	protected TASK_TRACK_TYPE _taskTrackType = TASK_TRACK_TYPE.SINGLE_GAME;
	public TASK_TRACK_TYPE taskTrackType{
		get{ return _taskTrackType; }
		set{ _taskTrackType = value; }
	}//taskTrackType

	protected GAME_TYPE _gameType;
	public GAME_TYPE gameType{
		get{ return _gameType; }
		set{ _gameType = value; }
	}//gameType

	protected List<TaskRequirement> _requirements = new List<TaskRequirement>();
	public List<TaskRequirement> requirements{
		get{ return _requirements; }
		set{ _requirements = value; }
	}//requirements

	protected TaskReward _taskReward = new TaskReward();
	public TaskReward taskReward{
		get{ return _taskReward; }
		set{ _taskReward = value; }
	}//taskReward
	
	protected TaskData(){
	}//TaskData()
	
	/// <summary>
	/// Requirements past the end of the saved array start at 0: a saved array of [0.5] with two
	/// requirements gives the first half its target and the second nothing. Each requirement's Init
	/// runs before its progress is set, because setting normalized progress multiplies by the
	/// target that Init parses.
	/// </summary>
	public void Init(double[] fullProgress){
		int progLen = fullProgress != null ? fullProgress.Length : 0;
		
		for(int i = 0, len = _requirements.Count; i < len; i++){
			_requirements[i].Init(this);
			
			if(fullProgress != null && i < progLen){
				_requirements[i].SetNormalizedProgress(fullProgress[i]);
			}else{
				_requirements[i].SetNormalizedProgress(0);
			}
			
			if(! _passEventToAllRequirements){
				_requirements[i].EnableEventListeners(true);
			}
		}//for i

		// With forwarding on, only the first requirement listens, so each event reaches the others
		// once, through PassEventToAllRequirements.
		if(_passEventToAllRequirements){
			_requirements[0].EnableEventListeners(true);
		}
	}//Init()

	public void DisableEventListeners(){
		for(int i = 0, len = _requirements.Count; i < len; i++){
			_requirements[i].EnableEventListeners(false);
		}//for i
	}//DisableEventListeners()
	
	/// <summary>
	/// Skips the sender because its own handler has already applied the event. Counting kinds add
	/// the value, inventory-count kinds replace their progress with it, and shot kinds read it as a
	/// ShotType. Kinds with no action here, such as USE_ITEM, are left unchanged.
	/// </summary>
	public void PassEventToAllRequirements(TaskRequirement sender, object value){
		for(int i = 0, len = _requirements.Count; i < len; i++){
			if(sender != _requirements[i]){
				switch(_requirements[i].requirement){
					case TaskRequirement.TASK_REQUIREMENT.EARN_POINTS:
						_requirements[i].IncrementProgress(Convert.ToDouble(value));
						break;

					case TaskRequirement.TASK_REQUIREMENT.PLAY_GAMES:
						_requirements[i].IncrementProgress(Convert.ToDouble(value));
						break;
					
					case TaskRequirement.TASK_REQUIREMENT.EARN_CURRENCY_PLAY:
						_requirements[i].IncrementProgress(Convert.ToDouble(value));
						break;
					
					case TaskRequirement.TASK_REQUIREMENT.USE_ITEM:
						break;

					case TaskRequirement.TASK_REQUIREMENT.COLLECTION_COUNT:
						_requirements[i].SetProgress(Convert.ToDouble(value));
						break;
					case TaskRequirement.TASK_REQUIREMENT.BALL_COUNT:
						_requirements[i].SetProgress(Convert.ToDouble(value));
						break;
					
					case TaskRequirement.TASK_REQUIREMENT.MAKE_SHOTS:
						_requirements[i].SetProgress((ShotType)(int)value);
						break;
					
					case TaskRequirement.TASK_REQUIREMENT.MISS_SHOTS:
						_requirements[i].SetProgress((ShotType)(int)value);
						break;
					
					case TaskRequirement.TASK_REQUIREMENT.SHOT_TYPE:
						_requirements[i].SetProgress((ShotType)(int)value);
						break;
				}//switch
			}//if sender != req[i]
		}//for i
	}//PassEventToAllRequirements()
	
	/// <summary>
	/// Accumulative tasks keep their progress; every other track type clears all of its
	/// requirements.
	/// </summary>
	public void Reset(){
		if(taskTrackType == TASK_TRACK_TYPE.ACCUMULATIVE){
			return;
		}
		
		for(int i = 0, len = _requirements.Count; i < len; i++){
			_requirements[i].Reset();
		}
	}//Reset()
	
	/// <summary>
	/// Averages the capped per-requirement values, so requirements at 1.0 and 0.5 give 0.75. With
	/// no requirements the result is 0.
	/// </summary>
	public double GetNormalizedProgress(){
		double total = 0;
		if(_requirements.Count > 0){
			for(int i = 0, len = _requirements.Count; i < len; i++){
				total += _requirements[i].GetNormalizedProgress();
			}
			total /= _requirements.Count;
		}
		
		return total;
	}//GetNormalizedProgress()

	public double[] GetFullProgress(){
		double[] progress = new double[_requirements.Count];
		
		for(int i = 0, len = _requirements.Count; i < len; i++){
			progress[i] = _requirements[i].GetNormalizedProgress();
		}//for i
		
		return progress;
	}//GetFullProgress()

	public abstract void ClaimTask();

	public abstract void ReportProgress();
	public abstract void ReportProgress(double normalizedProgress);
	
	/// <summary>
	/// Flag values combine, so CLASSIC | MOVING is 3.
	/// </summary>
	[Flags]
	public enum GAME_TYPE{
		NONE = 0,
		CLASSIC = 1,
		MOVING = 2,
		SPECIAL = 4,
		CAREER = 8
	}//GAME_TYPE

	[Flags]
	public enum TASK_TRACK_TYPE{
		SINGLE_GAME = 1,
		CONSECUTIVE = 2,
		ACCUMULATIVE = 4
	}//TASK_TRACK_TYPE
	
}//TaskData
