// Stand-in for the Google Play Games plugin (0.9.x API; the service is not available here). Sign-in
// answers signed in as one local player; achievements are recorded and leaderboard scores logged, both
// answered true; callbacks arrive in the next frame, as the service's do.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback) => Authenticate((ok, reason) => callback(ok));

        public void Authenticate(Action<bool, string> callback)
        {
            authenticated = true;
            PlayerLoop.Post(() => callback?.Invoke(true, string.Empty));
        }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());

        /// <summary>Achievement steps reported, by id.</summary>
        public readonly Dictionary<string, int> AchievementSteps = new Dictionary<string, int>();

        public ILocalUser localUser { get; } = new PlayGamesLocalUser();
        public ISavedGameClient SavedGame { get; } = new CloudSavedGameClient();

        /// <summary>
        /// The configuration is ignored and a fresh instance, with no achievement steps recorded,
        /// replaces any earlier one; the real plugin builds its client from the configuration.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public bool IsAuthenticated() => localUser.authenticated;

        public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
        {
            AchievementSteps.TryGetValue(achievementId, out int done);
            AchievementSteps[achievementId] = done + steps;
            Debug.Log("Achievement " + achievementId + " +" + steps);
            PlayerLoop.Post(() => callback?.Invoke(true));
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Score " + board + " " + score);
            PlayerLoop.Post(() => callback?.Invoke(true));
        }
    }

    public interface TokenClient { }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            /// <summary>
            /// Returns the builder unchanged: saved games answer here whether or not this is
            /// called, while the real plugin needs it before saved games can be used.
            /// </summary>
            public Builder EnableSavedGames() => this;
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }

    public enum CommonStatusCodes { Success = 0 }
    public class PlayerStats { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class GoogleApiClient { }
    public class PendingResult<R> where R : Result { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats { }
    public abstract class Stats_LoadPlayerStatsResultObject : Com.Google.Android.Gms.Common.Api.Result
    {
        public abstract Com.Google.Android.Gms.Common.Api.Status getStatus();
    }
}
