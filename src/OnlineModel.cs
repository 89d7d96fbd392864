/*
 * Singleton screen model for online play. It offers a status string event for views, and
 * OnlinePlayersInstantiated hands control to MainModel.LoadGame.
 */
using UnityEngine;

public class OnlineModel : ScreenBaseModel
{
    static private OnlineModel _instance;
    static public OnlineModel instance { get { return _instance; } }

    public System.Action<string> onUpdateOnlineStatusStringEvent;

    protected override void Awake()
    {
        _instance = this;
        onActivateScreenEvent += StartOnlineConnect;
    }

    protected override void OnDestroy()
    {
        // Removes the handler that Awake added, before base cleanup.
        onActivateScreenEvent -= StartOnlineConnect;
        base.OnDestroy();
    }

    private void UpdateServerString(string status)
    {
        // The event is raised only when something has subscribed, because invoking a null delegate
        // would throw.
        if (onUpdateOnlineStatusStringEvent != null)
        {
            onUpdateOnlineStatusStringEvent(status);
        }
    }

    private void StartOnlineConnect(bool active)
    {
    }

    private void PlayersConnected(bool isLocal, bool isServer)
    {
    }

    private void OnlinePlayersInstantiated()
    {
        MainModel.instance.LoadGame();
    }
}
