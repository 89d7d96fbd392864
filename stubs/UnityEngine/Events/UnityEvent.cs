// Stands in for UnityEngine.Events: UnityAction, UnityEventCallState, UnityEventBase, UnityEvent, UnityEvent<T0>.
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>
	/// Unity's EditorAndRuntime (1) is missing here; Off and RuntimeOnly keep Unity's values.
	/// </summary>
	public enum UnityEventCallState { Off = 0, RuntimeOnly = 2 }

	// A persistent listener: the scene's wiring, which Instantiate points at the cloned target.
	[System.Serializable]
	class PersistentCall {
		public System.Delegate call;
		public UnityEventCallState callState = UnityEventCallState.RuntimeOnly;
	}

	[System.Serializable]
	public abstract class UnityEventBase {
		[SerializeField] List<PersistentCall> _persistentCalls = new List<PersistentCall>();
		[System.NonSerialized] List<System.Delegate> _calls;

		List<System.Delegate> calls { get { return _calls ?? (_calls = new List<System.Delegate>()); } }

		public int GetPersistentEventCount() { return _persistentCalls.Count; }
		public void SetPersistentListenerState(int index, UnityEventCallState state) { _persistentCalls[index].callState = state; }
		public void RemoveAllListeners() { calls.Clear(); }

		protected void AddPersistent(System.Delegate call) { _persistentCalls.Add(new PersistentCall { call = call }); }

		protected void AddCall(System.Delegate call) { calls.Add(call); }

		// Persistent listeners that are not Off (target not destroyed), then runtime ones; a snapshot, as listeners may change during Invoke.
		protected List<T> GetCalls<T>() where T : System.Delegate {
			var list = new List<T>();
			foreach (PersistentCall p in _persistentCalls)
				if (p.callState != UnityEventCallState.Off && !(p.call.Target is Object o && o == null)) list.Add((T)p.call);
			foreach (System.Delegate c in calls) list.Add((T)c);
			return list;
		}
	}

	[System.Serializable]
	public class UnityEvent : UnityEventBase {
		public void AddListener(UnityAction call) { AddCall(call); }
		public void AddPersistentListener(UnityAction call) { AddPersistent(call); }
		public void Invoke() { foreach (UnityAction c in GetCalls<UnityAction>()) c(); }
	}

	/// <summary>
	/// Unlike Unity's UnityEvent&lt;T0&gt;, this one has no AddListener or RemoveListener for
	/// runtime listeners.
	/// </summary>
	[System.Serializable]
	public class UnityEvent<T0> : UnityEventBase {
		public void AddPersistentListener(UnityAction<T0> call) { AddPersistent(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in GetCalls<UnityAction<T0>>()) c(arg0); }
	}
}
