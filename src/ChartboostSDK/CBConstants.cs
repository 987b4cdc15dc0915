/*
 * Chartboost enums for click failure reasons, status bar handling and level-tracking categories;
 * level types start at 1.
 */
namespace ChartboostSDK {
	public enum CBClickError
	{
		UriInvalid,
		UriUnrecognized,
		AgeGateFailure,
		Internal
	}

	public enum CBStatusBarBehavior
	{
		Ignore = 0,
		RespectButtons,
		Respect
	}

	public enum CBLevelType
	{
		HIGHEST_LEVEL_REACHED = 1,
		CURRENT_AREA,
		CHARACTER_LEVEL,
		OTHER_SEQUENTIAL,
		OTHER_NONSEQUENTIAL
	}
}
