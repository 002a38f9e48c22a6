using System.Collections.Generic;

/// <summary>
/// Counters by key, e.g. crates broken of each type; the player's are saved with the player data.
/// </summary>
public class StatRecord
{
    public Dictionary<int, int> Values = new Dictionary<int, int>();

    public int GetValue(int inKey)
    {
        int value = 0;
        Values.TryGetValue(inKey, out value);
        return value;
    }

    public void IncrementValue(int inKey)
    {
        Values[inKey] = GetValue(inKey) + 1;
    }
}
