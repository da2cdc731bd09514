/*
 * Declares internal hooks that a Play Games client implementation provides, namely platform
 * configuration, token client creation, callback-based player stats and popup gravity. Alongside
 * these are public enums for data sources, leaderboards, video capture and event visibility.
 */
namespace GooglePlayGames
{
    internal interface IClientImpl
    {
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(GooglePlayGames.BasicApi.PlayGamesClientConfiguration clientConfig);
        TokenClient CreateTokenClient(bool reset);
        /// <summary>
        /// The status code and the stats arrive together through the callback rather than as a
        /// return value.
        /// </summary>
        void GetPlayerStats(System.IntPtr apiClientPtr, System.Action<GooglePlayGames.BasicApi.CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);
        void SetGravityForPopups(System.IntPtr apiClient, GooglePlayGames.BasicApi.Gravity gravity);
    }

    internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork = 0,
        ReadNetworkOnly = 1,
    }

    /// <summary>
    /// The values equal the android.view.Gravity constants rather than a 0-based sequence. They can
    /// be combined bitwise, so TOP | CENTER_HORIZONTAL gives 49.
    /// </summary>
    public enum Gravity
    {
        TOP = 48,
        BOTTOM = 80,
        LEFT = 3,
        RIGHT = 5,
        CENTER_HORIZONTAL = 1,
    }

    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);

    public enum LeaderboardCollection
    {
        Public = 1,
        Social = 2,
    }

    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2,
    }

    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3,
    }

    public enum VideoCaptureMode
    {
        /// <summary>
        /// Unknown is -1, so 0 is File and default(VideoCaptureMode) is File rather than Unknown.
        /// </summary>
        Unknown = -1,
        File = 0,
        Stream = 1,
    }

    /// <summary>
    /// There is no member at 0, so default(VideoCaptureOverlayState) matches neither Unknown nor
    /// any named state.
    /// </summary>
    public enum VideoCaptureOverlayState
    {
        Unknown = -1,
        Shown = 1,
        Started = 2,
        Stopped = 3,
        Dismissed = 4,
    }

    public enum VideoQualityLevel
    {
        Unknown = -1,
        SD = 0,
        HD = 1,
        XHD = 2,
        FullHD = 3,
    }
}

namespace GooglePlayGames.BasicApi.Events
{
    public enum EventVisibility
    {
        Hidden = 1,
        Revealed = 2,
    }
}
