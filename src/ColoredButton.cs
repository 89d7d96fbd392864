/*
 * Sets a caption and recolors two groups of graphics on a button. The overloads with no parameters
 * apply colors set in the inspector, and the others apply any given color. The Button component is
 * looked up once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColoredButton : MonoBehaviour {
    public Button button { get; private set; }

    [SerializeField] Color _foregroundGraphicsColor;
    [SerializeField] Graphic[] _foregroundGraphics;

    [SerializeField] Color _backgroundGraphicsColor;
    [SerializeField] Graphic[] _backgroundGraphics;

    [SerializeField] Text _lbl_caption;

    void Awake() {
        // Null until Awake runs, and null if no Button is on the same GameObject.
        button = GetComponent<Button>();
    }

    public void SetText(string text) {
        if (_lbl_caption != null) {
            _lbl_caption.text = text;
        }
    }

    public void SetForegroundColor() {
        SetForegroundColor(_foregroundGraphicsColor);
    }

    /// <summary>
    /// Does nothing when the array is unassigned; otherwise every graphic in it gets the same
    /// color.
    /// </summary>
    public void SetForegroundColor(Color color) {
        if (_foregroundGraphics != null) {
            for(int i = 0, count = _foregroundGraphics.Length; i < count; i++) {
                _foregroundGraphics[i].color = color;
            }
        }
    }

    public void SetBackgroundColor() {
        SetBackgroundColor(_backgroundGraphicsColor);
    }

    public void SetBackgroundColor(Color color) {
        if (_backgroundGraphics != null) {
            for(int i = 0, count = _backgroundGraphics.Length; i < count; i++) {
                _backgroundGraphics[i].color = color;
            }
        }
    }
}
