#pragma warning disable 1591

/// <summary>
/// Play Games achievement and leaderboard ids. Consts are copied into callers, so changing one
/// needs every using assembly rebuilt.
/// </summary>
public static class GPGSIds
{
public const string achievement_marshal = "YOUR-ACHIEVEMENT-MARSHAL-ID";
public const string achievement_sherif = "YOUR-ACHIEVEMENT-SHERIF-ID";
public const string achievement_cowboy = "YOUR-ACHIEVEMENT-COWBOY-ID";
public const string achievement_ranger = "YOUR-ACHIEVEMENT-RANGER-ID";
public const string leaderboard_level = "YOUR-LEADERBOARD-LEVEL-ID";
public const string achievement_sombero = "YOUR-ACHIEVEMENT-SOMBERO-ID";

}
