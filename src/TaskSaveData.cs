/*
 * Pairs a task id with a list of progress values that starts empty.
 */
using System.Collections.Generic;

public class TaskSaveData{
	public int id;
	public List<double> progress = new List<double>();
	
	public TaskSaveData(){
	}//TaskSaveData()
	
}//TaskSaveData
