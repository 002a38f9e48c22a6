using System;
using UnityEngine;

/// <summary>
/// Receives the China services plug-in's messages by name and raises them as static events.
/// </summary>
public class NORVEVOChinaServicesListener : MonoBehaviour
{
    public static event Action<bool> VideoAdClosedEvent;

    public void OnVideoAdClosed(string inShouldGiveReward)
    {
        if (VideoAdClosedEvent != null)
            VideoAdClosedEvent(bool.Parse(inShouldGiveReward));
    }
}
