// Stands in for the PSDK plug-in's listener services, which turn the plug-in's messages into events; a test plays the plug-in through Raise.
using System;
using System.Reflection;

namespace TabTale.Plugins.PSDK
{
    public abstract class PsdkListnerService<T> where T : PsdkListnerService<T>, new()
    {
        private static T _Instance;
        public static T Instance { get { return _Instance ?? (_Instance = new T()); } }

        /// <summary>Raises the named event, e.g. Raise("onShownEvent", "sessionStart").</summary>
        public void Raise(string inEvent, params object[] inArgs)
        {
            // Reads the private handler field that a field-like event keeps under its own name; an
            // unknown name throws, and the arguments must fit the event's parameters.
            Delegate handler = (Delegate)typeof(T).GetField(inEvent, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this);
            if (handler != null)
                handler.DynamicInvoke(inArgs);
        }
    }

    public class PsdkRewardedAdsListnerService : PsdkListnerService<PsdkRewardedAdsListnerService>
    {
        public event Action adWillShowEvent, adDidCloseEvent, adIsNotReadyEvent, adIsReadyEvent, adShouldNotRewardEvent, adShouldRewardEvent;
    }

    public class PsdkBannersListnerService : PsdkListnerService<PsdkBannersListnerService>
    {
        public event Action onBannerConfigurationUpdateEvent, onBannerFailedEvent, onBannerShownEvent;
    }

    public class PsdkLocationListnerService : PsdkListnerService<PsdkLocationListnerService>
    {
        public event Action<string> onLocationLoadedEvent, onShownEvent, onClosedEvent;
        public event Action<string, string> onLocationFailedEvent;
        public event Action onConfigurationLoadedEvent;
    }
}
