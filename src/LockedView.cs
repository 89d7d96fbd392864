/*
 * Writes the locked item's cost into a Text label: on wake it subscribes SetCost to the observed
 * LockedModel's cost event, and it does nothing when no label is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockedView : ScreenBaseView {

    [SerializeField]
    private Text _lbl_cost;

    protected override void Awake()
    {
        if (_observedModel != null)
            (_observedModel as LockedModel).onSetCostEvent += SetCost;
        base.Awake();
    }

    public void SetCost(string text)
    {
        if (_lbl_cost != null)
            _lbl_cost.text = text;
    }
} // End of class LockedView
