/// <summary>
/// Leaves a line in the crash reporter's log, so a crash report shows what led up to it.
/// </summary>
public static class NORVEVOCrashlytics
{
    public static void Log(string inMessage)
    {
        UnityEngine.Debug.Log("Crashlytics: " + inMessage);
    }
}
