// Stands in for UnityEngine.UI.Graphic, Text and Image: plain data, no rendering.
namespace UnityEngine.UI {
	public abstract class Graphic : MonoBehaviour {
		[SerializeField] Color _color = Color.white;

		public virtual Color color { get { return _color; } set { _color = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Text : Graphic {
		const float LineHeight = 16f; // one line of the default 14-point font

		[SerializeField] string _text = "";

		public virtual string text { get { return _text; } set { _text = value ?? ""; } }
		public virtual float preferredHeight { get { return _text.Split('\n').Length * LineHeight; } }
	}

	public class Image : Graphic {
		[SerializeField] Sprite _sprite;

		public Sprite sprite { get { return _sprite; } set { _sprite = value; } }
	}
}
