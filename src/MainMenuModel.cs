using UnityEngine;
using System.Collections;

public class MainMenuModel : ScreenBaseModel
{
    private static MainMenuModel _instance = null;
    public static MainMenuModel instance { get { return _instance; } }

    [SerializeField]
    private UnityEngine.UI.Text _lbl_signInLabel;
    [SerializeField]
    private PopupButton         _socialButtons;

    protected override void Awake()
    {
        _instance = this;
        ScreenManager.onLastScreenEvent += QuitGame;

        SocialPlatforms.onSignInStatusChangedEvent += OnSignInStatusChanged;
        if (SocialPlatforms.intiialized)
            OnSignInStatusChanged(SocialPlatforms.instance.signedIn);
    }

    protected override IEnumerator Start()
    {
        while (!MainModel.IS_INITIALIZED)
            yield return null;

        AudioManager.LoadAudio(AudioManager.Audio_Type.Type_UI);

        yield return StartCoroutine(base.Start());
    } // End of function Start

    protected override void OnDestroy()
    {
        SocialPlatforms.onSignInStatusChangedEvent -= OnSignInStatusChanged;
        ScreenManager.onLastScreenEvent -= QuitGame;
        base.OnDestroy();
    } // End of function OnDestroy

    public void Play()
    {
        MainModel.instance.LoadGame();
    } // End of function Play

    private void QuitGame()
    {
        MainModel.instance.QuitGame();
    } // End of fuction QuitGame

    public void ShowLeaderboards()
    {
        SocialPlatforms.instance.ShowLeaderboards();
    } // End of function ShowLeaderboards

    public void ShowAchievements()
    {
        SocialPlatforms.instance.ShowAchievements();
    }// End of function ShowAchievements

    public void HandleSignIn()
    {
        SocialPlatforms.instance.HandleSignIn();
    }// End of function HandleSignIn

    public void SetSignInButtonText(string text)
    {
        _lbl_signInLabel.text = text;
    }// End of function SetSignInButtonText

    public override void OnOverrideBackButton()
    {
        if (_socialButtons.isShown)
            _socialButtons.TogglePopup(); // Only valid if the popup is shown
        else
            QuitGame();
    } // End of function OnOverrideBackButton

    private void OnSignInStatusChanged(bool signedIn)
    {
        _lbl_signInLabel.text = LocalizationManager.GetLocalizedString(signedIn ? "str_sign_out" : "str_sign_in");
    } // End of function OnSignInStatusChanged
} // End of class MainMenuModel
