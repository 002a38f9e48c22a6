using System;

/// <summary>
/// A key for a value of an enum within a mini game, the same from run to run.
/// </summary>
public static class TypeHasher
{
    public static int GetHash(Enum inType, MiniGameType inMiniGameType)
    {
        string text = inType.GetType().Name + "." + inType + "." + inMiniGameType;
        int hash = 17;
        foreach (char c in text)
        {
            hash = unchecked(hash * 31 + c);
        }
        return hash;
    }
}
