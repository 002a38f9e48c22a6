/// <summary>
/// The kinds of mini game; MaxWalk is the only one.
/// </summary>
public enum MiniGameType
{
    MaxWalk
}
