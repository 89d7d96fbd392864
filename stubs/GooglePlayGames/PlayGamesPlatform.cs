// Stands in for Google Play Games sign-in, leaderboards and achievements: a local player signs in
// and out; reported scores and achievement progress are kept per id and printed when shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        readonly Dictionary<string, long> _scores = new Dictionary<string, long>();
        readonly Dictionary<string, double> _progress = new Dictionary<string, double>();
        string _user;

        // Empty while signed out.
        public string userName { get { return _user ?? string.Empty; } }

        public bool IsAuthenticated() { return _user != null; }

        // The player's name comes from PLAYGAMES_USER.
        public void Authenticate()
        {
            string user = Environment.GetEnvironmentVariable("PLAYGAMES_USER");
            _user = string.IsNullOrEmpty(user) ? "LocalPlayer" : user;
        }

        public void SignOut() { _user = null; }

        // A leaderboard keeps the best score; refused while signed out.
        public bool ReportScore(long score, string board)
        {
            long best;
            if (!IsAuthenticated()) return false;
            if (!_scores.TryGetValue(board, out best) || score > best) _scores[board] = score;
            return true;
        }

        // Progress in percent, 0 to 100; an achievement keeps its highest progress.
        public bool ReportProgress(string achievementID, double progress)
        {
            double best;
            if (!IsAuthenticated()) return false;
            if (!_progress.TryGetValue(achievementID, out best) || progress > best) _progress[achievementID] = progress;
            return true;
        }

        public void ShowLeaderboardUI() { Show("Leaderboards", _scores, ""); }

        public void ShowAchievementsUI() { Show("Achievements", _progress, "%"); }

        void Show<T>(string title, Dictionary<string, T> values, string unit)
        {
            if (!IsAuthenticated()) { Console.WriteLine(title + ": not signed in"); return; }
            Console.WriteLine(title + " of " + _user + ":");
            foreach (KeyValuePair<string, T> v in values) Console.WriteLine("  " + v.Key + " " + v.Value + unit);
        }
    }
}
