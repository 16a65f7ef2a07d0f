// Stand-in for the sign-in and leaderboard service's plug-in (not the service): the local player
// is signed in on request, and each leaderboard keeps its best reported score on this machine.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    /// <summary>
    /// The social platform that Activate makes Social.Active.
    /// </summary>
    public class PlayGamesPlatform : ISocialPlatform
    {
        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Console.WriteLine("sign-in: local player signed in");
                callback(true);
            }
        }

        private readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

        public ILocalUser localUser { get; } = new LocalUser();

        public static PlayGamesPlatform Activate()
        {
            if (!(Social.Active is PlayGamesPlatform platform))
            {
                platform = new PlayGamesPlatform();
                Social.Active = platform;
            }
            return platform;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!localUser.authenticated)
            {
                callback(false);
                return;
            }
            if (!bestScores.TryGetValue(board, out long best) || score > best) bestScores[board] = score;
            Console.WriteLine("leaderboard " + board + ": reported " + score);
            callback(true);
        }

        public void ShowLeaderboardUI(string board)
        {
            if (bestScores.TryGetValue(board, out long best))
                Console.WriteLine("leaderboard " + board + ": best " + best);
            else
                Console.WriteLine("leaderboard " + board + ": no scores yet");
        }
    }
}
