/*
 * Turns three ad callbacks, which arrive as public methods on a listener component, into static
 * events, so subscribers need no reference to that component.
 */
using System;
using UnityEngine;

public class NORVEVOAmazonAdsListener : MonoBehaviour
{
    public static event Action OnAdLoadedEvent;
    public static event Action OnAdFailedToLoadEvent;
    public static event Action OnAdDismissedEvent;

    public void OnAdLoaded()
    {
        // The event is raised only when it has subscribers, because invoking a null delegate would
        // throw.
        if (OnAdLoadedEvent != null)
        {
            OnAdLoadedEvent();
        }
    }
    
    public void OnAdFailedToLoad()
    {
        if (OnAdFailedToLoadEvent != null)
        {
            OnAdFailedToLoadEvent();
        }
    }

    public void OnAdDismissed()
    {
        if (OnAdDismissedEvent != null)
        {
            OnAdDismissedEvent();
        }
    }
}
