/// <summary>
/// Why the main menu opens: plain, for the shop, or for sharing.
/// </summary>
public enum MainMenuPurpose
{
    MainMenu,
    Shop,
    Share
}
