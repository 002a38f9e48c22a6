/*
 * Forwards each event to every provider held by a lazily created singleton, whose list is filled
 * once in the private constructor.
 */
using System.Collections.Generic;

/// <summary>
/// Sends the game's events to every analytics service; parameters go as name, value pairs.
/// </summary>
public class Analytics
{
    private static Analytics _Instance;
    public static Analytics Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = new Analytics();
            return _Instance;
        }
    }

    private List<AnalyticsProvider> _Providers = new List<AnalyticsProvider>();

    private Analytics()
    {
        _Providers.Add(NORVEVOFlurry.Instance);
    }

    public void SendEvent(string inEventName, params object[] inArgs)
    {
        foreach (AnalyticsProvider provider in _Providers)
        {
            // A call with only an event name gives an empty array, so it goes to the provider's
            // overload without parameters and no array is passed.
            if (inArgs.Length == 0)
                provider.SendEvent(inEventName);
            else
                provider.SendEvent(inEventName, inArgs);
        }
    }
}
