/*
 * Fits and scales the reward card for AwardDialogModel. It subscribes to the model's two events in
 * Awake and unsubscribes in OnDestroy. The card is fitted into the aspect container, whose ratio
 * is set from the reward's aspect value.
 */
using UnityEngine;
using UnityEngine.UI;

public class AwardDialogView : ScreenBaseView {
    [SerializeField] AspectRatioFitter _aspectContainer;

    protected override void Awake() {
        base.Awake();

        (_observedModel as AwardDialogModel).onSetContentEvent += SetContent;
        (_observedModel as AwardDialogModel).onScaleContentEvent += ScaleContent;
    }

    protected override void OnDestroy() {
        if (_observedModel != null) {
            (_observedModel as AwardDialogModel).onSetContentEvent -= SetContent;
            (_observedModel as AwardDialogModel).onScaleContentEvent -= ScaleContent;
        }

        base.OnDestroy();
    }

    /// <summary>
    /// Does nothing when no aspect container is assigned; the card is fitted first, then the ratio
    /// is set.
    /// </summary>
    void SetContent(RectTransform awardedUIRoot, float aspect) {
        if (_aspectContainer != null) {
            awardedUIRoot.FitToParent(_aspectContainer.transform as RectTransform);
            _aspectContainer.aspectRatio = aspect;
        }
    }

    /// <summary>
    /// The tween starts only when the container's x-scale differs from the target, so a repeated
    /// request for the same scale is ignored.
    /// </summary>
    void ScaleContent(Vector3 targetScale, float duration) {
        if (_aspectContainer.transform.localScale.x != targetScale.x) {
            LeanTween.scale(_aspectContainer.transform as RectTransform, targetScale, duration);
        }
    }
}
