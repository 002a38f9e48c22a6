public enum MiniGameType
{
    MaxWalk
}
