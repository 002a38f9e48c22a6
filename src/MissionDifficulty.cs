/// <summary>
/// Groups missions; each difficulty's missions come round in their own order.
/// </summary>
public enum MissionDifficulty
{
    Easy,
    Medium,
    Hard
}
