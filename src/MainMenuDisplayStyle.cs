/// <summary>
/// Which set of main menu buttons shows.
/// </summary>
public enum MainMenuDisplayStyle
{
    FirstTimeWithFacebook,
    FirstTimeWithoutFacebook,
    NotFirstTime
}
