/*
 * Drives one stat row on a ball card. A DoubleSlider shows the current value on its front slider
 * and a target value on its back slider, and an optional text label shows either value. The Init
 * methods set range and value, while the Set methods change only the value afterwards. With
 * _showZeroStat off, the row hides itself whenever the current value is zero or below.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallCardStat : MonoBehaviour
{
    [SerializeField] private Text _statLabel;
    [SerializeField] private Text _statValueLabel;
    [SerializeField] private DoubleSlider _statSlider;
    /// <summary>
    /// When false, InitStat and SetStatValue deactivate the whole GameObject for values of zero or
    /// less; the target calls never change visibility.
    /// </summary>
    [SerializeField] private bool _showZeroStat = true;
	
    public void InitStat(float min, float max, float value, string formattedString = null, bool wholeNumbers = false, bool useSections = false,
                         bool applyToLabel = false, Color? labelColor = null) {
        if (_statSlider != null) {
            _statSlider.InitFrontSlider(min, max, value, wholeNumbers, false);
            // With useSections the slider gets one section per whole unit of max, so max 5.0 gives
            // 5 sections; 0 turns sections off.
            _statSlider.SetSections(useSections ? (int)max : 0);
        }
        if (applyToLabel && _statValueLabel != null) {
            // The label changes only when applyToLabel is set, showing formattedString if given or
            // else value.ToString(), and the colour changes only when labelColor is supplied.
            _statValueLabel.text = formattedString == null ? value.ToString() : formattedString;
            if (labelColor != null) {
                _statValueLabel.color = labelColor.Value;
            }
        }
        gameObject.SetActive(_showZeroStat || (!_showZeroStat && value > 0));
    }
	
    public void InitStatTarget(float min, float max, float value, string formattedString = null, bool wholeNumbers = false, bool applyToLabel = false,
                               Color? labelColor = null) {
        // The back slider is shown only when the label also shows the target, so passing
        // applyToLabel as false hides it.
        ShowStatBackSlider(applyToLabel);
        if (_statSlider != null) {
            _statSlider.InitBackSlider(min, max, value, wholeNumbers);
        }
        if (applyToLabel && _statValueLabel != null) {
            _statValueLabel.text = formattedString == null ? value.ToString() : formattedString;
            if (labelColor != null) {
                _statValueLabel.color = labelColor.Value;
            }
        }
    }
	
    public void SetStatValue(float value, string formattedString = null, bool applyToLabel = false, Color? color = null) {
        if (_statSlider != null) {
            _statSlider.value = value;
        }
        if (applyToLabel && _statValueLabel != null) {
            _statValueLabel.text = formattedString == null ? value.ToString() : formattedString;
            if (color != null) {
                _statValueLabel.color = color.Value;
            }
        }
        gameObject.SetActive(_showZeroStat || (!_showZeroStat && value > 0));
    }
	
    public void SetStatTargetValue(float value, string formattedString = null, bool applyToLabel = false, Color? color = null) {
        ShowStatBackSlider(applyToLabel);
        if (_statSlider != null) {
            // Only the back value changes; range and whole-number settings stay as InitStatTarget
            // set them.
            _statSlider.backValue = value;
        }
        if (applyToLabel && _statValueLabel != null) {
            _statValueLabel.text = formattedString == null ? value.ToString() : formattedString;
            if (color != null) {
                _statValueLabel.color = color.Value;
            }
        }
    }

    public void ShowStatFrontSlider(bool show) {
        if (_statSlider != null) {
            _statSlider.showFrontSlider = show;
        }
    }

    public void ShowStatBackSlider(bool show) {
        if (_statSlider != null) {
            _statSlider.showBackSlider = show;
        }
    }
}
