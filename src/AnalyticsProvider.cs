/// <summary>
/// The calls a service that records named game events must answer, with or without extra arguments.
/// </summary>
public interface AnalyticsProvider
{
    void SendEvent(string inEventName);
    void SendEvent(string inEventName, params object[] inArgs);
}
