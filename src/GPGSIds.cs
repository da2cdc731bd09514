/// <summary>
/// Holds constant identifier strings for one leaderboard and one achievement.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_dumbo = "LEADERBOARD_ID_PLACEHOLDER";
    public const string achievement_geologist = "ACHIEVEMENT_ID_PLACEHOLDER";
}
