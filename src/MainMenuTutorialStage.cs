/// <summary>
/// The main menu's own tutorial; during one, only its button works.
/// </summary>
public enum MainMenuTutorialStage
{
    None,
    Multiplayer,
    Blackheart
}
