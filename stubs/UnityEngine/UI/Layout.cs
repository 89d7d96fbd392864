// Stands in for UnityEngine.UI.ScrollRect, GridLayoutGroup, AspectRatioFitter and LayoutElement: settings kept as plain data, no layout engine.
namespace UnityEngine.UI {
	public class ScrollRect : MonoBehaviour {
		[SerializeField] bool _horizontal = true;
		[SerializeField] bool _vertical = true;

		public bool horizontal { get { return _horizontal; } set { _horizontal = value; } }
		public bool vertical { get { return _vertical; } set { _vertical = value; } }
	}

	public class GridLayoutGroup : MonoBehaviour {
		public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

		[SerializeField] Constraint _constraint;
		[SerializeField] int _constraintCount = 2;
		[SerializeField] Vector2 _cellSize = new Vector2(100f, 100f);
		[SerializeField] Vector2 _spacing;

		public Constraint constraint { get { return _constraint; } set { _constraint = value; } }
		public int constraintCount { get { return _constraintCount; } set { _constraintCount = System.Math.Max(1, value); } }
		public Vector2 cellSize { get { return _cellSize; } set { _cellSize = value; } }
		public Vector2 spacing { get { return _spacing; } set { _spacing = value; } }
	}

	public class AspectRatioFitter : MonoBehaviour {
		[SerializeField] float _aspectRatio = 1f;

		public float aspectRatio { get { return _aspectRatio; } set { _aspectRatio = value; } }
	}

	public class LayoutElement : MonoBehaviour {
		[SerializeField] float _minHeight = -1f;

		/// <summary>
		/// Read-only here, where Unity's LayoutElement can also set minHeight.
		/// </summary>
		public virtual float minHeight { get { return _minHeight; } }
	}
}
