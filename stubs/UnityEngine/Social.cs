// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): the active
// platform's local user and scores. Until a platform is activated nobody is signed in.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
        void Authenticate(Action<bool, string> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        sealed class NoUser : ILocalUser
        {
            public bool authenticated => false;
            public void Authenticate(Action<bool> callback) => PlayerLoop.Post(() => callback(false));
            public void Authenticate(Action<bool, string> callback) => PlayerLoop.Post(() => callback(false, "no platform"));
        }

        sealed class NoPlatform : ISocialPlatform
        {
            public ILocalUser localUser { get; } = new NoUser();
            public void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);
        }

        public static ISocialPlatform Active { get; set; } = new NoPlatform();
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>The scene's event system. No UI element is hit by a tap here.</summary>
    public class EventSystem : Behaviour
    {
        public static EventSystem current => Object.FindObjectOfType<EventSystem>();
        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}

namespace UnityEngine.SceneManagement
{
}
