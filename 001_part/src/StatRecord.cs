using System.Collections.Generic;

/// <summary>
/// Counters by key, e.g. crates broken of each type.
/// </summary>
public class StatRecord
{
    private Dictionary<int, int> _Values = new Dictionary<int, int>();

    public int GetValue(int inKey)
    {
        int value = 0;
        _Values.TryGetValue(inKey, out value);
        return value;
    }

    public void IncrementValue(int inKey)
    {
        _Values[inKey] = GetValue(inKey) + 1;
    }
}
