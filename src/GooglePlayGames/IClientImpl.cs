/*
 * Internal Play Games declarations: a delegate that reports a progress value for a string ID with
 * a bool callback, and interfaces that build a platform configuration and token clients giving
 * access tokens, ID tokens and email.
 */
using System;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
    internal interface IClientImpl
    {
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();
        TokenClient CreateTokenClient(bool reset);
    }
    internal interface TokenClient
    {
        void SetRationale(string rationale);
        string GetAccessToken();
        void GetIdToken(string serverClientId, Action<string> idTokenCallback);
        string GetEmail();
    }
}
