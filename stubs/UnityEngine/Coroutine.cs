/*
 * Stand-in for the engine's coroutines and yield instructions: null and unknown values wait one
 * frame, WaitForSeconds waits scaled time, a nested Coroutine, an AsyncOperation or a WWW waits
 * until it is done.
 */
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// This stub reports only 0 or 1, whereas Unity's AsyncOperation.progress passes through
		/// values in between while loading.
		/// </summary>
		public float progress { get { return isDone ? 1 : 0; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal bool done;
		object waitingFor;
		float resumeTime;
		int steppedFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal bool Ready()
		{
			if(done || steppedFrame == Time.frameCount) return false;
			if(owner.destroyed) { Stop(); return false; }
			switch(waitingFor)
			{
				case WaitForSeconds _: return Time.time >= resumeTime;
				case Coroutine nested: return nested.done;
				case AsyncOperation operation: return operation.isDone;
				case WWW request: return request.isDone;
				default: return true;
			}
		}

		internal void Step()
		{
			bool more;
			steppedFrame = Time.frameCount;
			try { more = routine.MoveNext(); }
			catch(Exception e) { Debug.LogException(e); more = false; }
			if(!more) { Stop(); return; }
			waitingFor = routine.Current;
			if(waitingFor is WaitForSeconds wait) resumeTime = Time.time + wait.seconds;
		}

		internal void Stop()
		{
			done = true;
			owner.routines.Remove(this);
		}
	}
}
