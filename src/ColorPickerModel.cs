/*
 * Keeps a committed color and a working color for a color picker screen. ChangeColor edits the
 * working color, SubmitColor commits it, and CancelColor reapplies the committed color as the
 * working one; each raises onChangeColorEvent. The static instance is whichever model ran Awake
 * last.
 */
using UnityEngine;
using AlvaRa;

public class ColorPickerModel : ScreenBaseModel {
    static ColorPickerModel _instance;

    public System.Action<Color> onChangeColorEvent;
    public System.Action<Color> onChangeColorHexEvent;

    Color _tempColor;
    Color _selectedColor;

    public static ColorPickerModel instance {
        get {
            return _instance;
        }
    }

    protected override void Awake() {
        _instance = this;
    }

    /// <summary>
    /// Sets both colors so that a later cancel returns to this one.
    /// </summary>
    public void SetDefaultColor(Color color) {
        _selectedColor = _tempColor = color;

        if (onChangeColorEvent != null) {
            onChangeColorEvent(_selectedColor);
        }
    }

    /// <summary>
    /// Routes through ChangeColor, so listeners get the committed color and the working color is
    /// reset to it.
    /// </summary>
    public void CancelColor() {
        ChangeColor(_selectedColor);
    }

    public void SubmitColor() {
        _selectedColor = _tempColor;

        if (onChangeColorEvent != null) {
            onChangeColorEvent(_selectedColor);
        }
    }

    public void ChangeColor(Color color) {
        _tempColor = color;

        if (onChangeColorEvent != null) {
            onChangeColorEvent(_tempColor);
        }
    }

    /// <summary>
    /// Input shorter than six characters, such as "F0F", is ignored and the working color stays as
    /// it was.
    /// </summary>
    public void ChangeColorText(string hexColor) {
        if (hexColor.Length < 6) {
            return;
        }

        ChangeColor(hexColor.HexToColor());
    }

    /// <summary>
    /// The length check comes before SubmitColor, so short input does not commit the previous
    /// working color.
    /// </summary>
    public void SubmitColorText(string hexColor) {
        if (hexColor.Length < 6) {
            return;
        }

        ChangeColorText(hexColor);
        SubmitColor();
    }
}
