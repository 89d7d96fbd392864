// Stands in for UnityEngine.EventSystems.EventSystem: always present, with nothing selected.
namespace UnityEngine.EventSystems {
	public class EventSystem : MonoBehaviour {
		static EventSystem _current;

		public static EventSystem current {
			get {
				if (_current == null) {
					GameObject go = new GameObject("EventSystem");
					Object.DontDestroyOnLoad(go);
					_current = go.AddComponent<EventSystem>();
				}
				return _current;
			}
		}

		/// <summary>
		/// Always null here; Unity returns the selected object.
		/// </summary>
		public GameObject currentSelectedGameObject { get; }
	}
}
