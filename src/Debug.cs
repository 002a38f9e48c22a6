/// <summary>
/// The game's own log: calls are kept only in files that define ALLOW_LOGGING, and go to the engine's log.
/// </summary>
public static class Debug
{
    [System.Diagnostics.Conditional("ALLOW_LOGGING")]
    public static void Log(object inMessage)
    {
        UnityEngine.Debug.Log(inMessage);
    }

    [System.Diagnostics.Conditional("ALLOW_LOGGING")]
    public static void LogError(object inMessage)
    {
        UnityEngine.Debug.LogError(inMessage);
    }
}
