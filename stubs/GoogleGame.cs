// Stand-in for the Google Play Games plug-in (a sign-in service, not rebuilt): the service is
// available and signs in at once; leaderboards keep each one's best score, achievements their state,
// and showing them prints them.
using System;
using System.Collections.Generic;

namespace com.google.game
{
    public static class Scopes
    {
        public const string GAMES = "games";
    }

    public static class GoogleServiceEvent
    {
        public const string onSignInSuccess = "onSignInSuccess", onSignInFail = "onSignInFail";
    }

    public class GoogleServce
    {
        static GoogleServce instance;
        public event Action<string, string> googleEventHandler;

        public static GoogleServce Instance()
        {
            return instance ?? (instance = new GoogleServce());
        }

        public bool checkServiceAvailable()
        {
            return true;
        }

        public void sign(string[] scopes)
        {
            googleEventHandler?.Invoke(GoogleServiceEvent.onSignInSuccess, string.Join(" ", scopes));
        }
    }

    public class GoogleGame
    {
        static GoogleGame instance;
        public Dictionary<string, int> leaderboards = new Dictionary<string, int>(), achievementSteps = new Dictionary<string, int>();
        public HashSet<string> unlocked = new HashSet<string>();

        public static GoogleGame Instance()
        {
            return instance ?? (instance = new GoogleGame());
        }

        public void submitLeaderboardScore(string id, int score)
        {
            int best;
            if (!leaderboards.TryGetValue(id, out best) || score > best) leaderboards[id] = score;
        }

        public void unlockAchievement(string id)
        {
            unlocked.Add(id);
        }

        public void incrementAchievement(string id, int steps)
        {
            int done;
            achievementSteps.TryGetValue(id, out done);
            achievementSteps[id] = done + steps;
        }

        public void showLeaderboards()
        {
            Console.WriteLine("leaderboards: " + string.Join(", ", leaderboards));
        }

        public void showAchievements()
        {
            Console.WriteLine("achievements: unlocked " + string.Join(", ", unlocked) + "; steps " + string.Join(", ", achievementSteps));
        }
    }
}
