using UnityEngine;

public class MainMenuView : ScreenBaseView {
    protected override void Awake()
    {
        _observedModel.onActivateScreenEvent += OnActivateScreen;
    } // End of function Awake
} // End of class MainMenuView
