// Stands in for UnityEngine.Canvas: no layout pass to force, so ForceUpdateCanvases does nothing.
namespace UnityEngine {
	public class Canvas : Behaviour {
		public static void ForceUpdateCanvases() {}
	}
}
