// Stands in for UnityEngine.UI.Selectable, Button, Toggle, ToggleGroup, Slider and Scrollbar: plain data; the host presses buttons and sets sliders.
namespace UnityEngine.UI {
	public class Selectable : MonoBehaviour {
		[SerializeField] bool _interactable = true;

		public bool interactable { get { return _interactable; } set { _interactable = value; } }
	}

	public class Button : Selectable {
		[System.Serializable] public class ButtonClickedEvent : Events.UnityEvent {}

		[SerializeField] ButtonClickedEvent _onClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return _onClick; } }

		// A tap: clicks only an active, enabled, interactable button.
		public void Press() {
			if (gameObject.activeInHierarchy && enabled && interactable) _onClick.Invoke();
		}
	}

	/// <summary>
	/// Empty, with none of the isOn or onValueChanged that Unity's Toggle has.
	/// </summary>
	public class Toggle : Selectable {}

	public class ToggleGroup : MonoBehaviour {}

	public class Scrollbar : Selectable {}

	public class Slider : Selectable {
		public enum Direction { LeftToRight }

		[System.Serializable] public class SliderEvent : Events.UnityEvent<float> {}

		[SerializeField] float _minValue;
		[SerializeField] float _maxValue = 1f;
		[SerializeField] bool _wholeNumbers;
		[SerializeField] float _value;
		[SerializeField] SliderEvent _onValueChanged = new SliderEvent();

		/// <summary>
		/// Fixed at LeftToRight with no setter, where Unity's Slider lets direction be set.
		/// </summary>
		public Direction direction { get { return Direction.LeftToRight; } }
		public float minValue { get { return _minValue; } set { _minValue = value; Set(_value); } }
		public float maxValue { get { return _maxValue; } set { _maxValue = value; Set(_value); } }
		public bool wholeNumbers { get { return _wholeNumbers; } set { _wholeNumbers = value; Set(_value); } }
		public virtual float value { get { return _wholeNumbers ? (float)System.Math.Round(_value) : _value; } set { Set(value); } }
		public SliderEvent onValueChanged { get { return _onValueChanged; } }

		void Set(float input) {
			float v = input < _minValue ? _minValue : input > _maxValue ? _maxValue : input;
			if (_wholeNumbers) v = (float)System.Math.Round(v);
			if (v == _value) return;
			_value = v;
			_onValueChanged.Invoke(v);
		}
	}
}
