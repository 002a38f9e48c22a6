public enum MainMenuPurpose
{
    MainMenu
}
