/*
 * Turns the string event names that AppLovin sends to this Unity component into C# events that
 * other code subscribes to. onAppLovinEventReceived matches each name and raises the matching
 * event, skipping any event with no subscribers. Names it does not list are logged and dropped.
 * Reward approval and the follow-up to a hidden interstitial are raised later through Unity's
 * Invoke, so they arrive after the events raised at once.
 */
using UnityEngine;

internal class AppLovinListener : MonoBehaviour {
    public event System.Action OnVideoStarted, OnVideoFinished, OnVideoRewardEarned, OnVideoRewardFailed,
                               OnLoadedRewardVideo, OnLoadFailed, OnAdHidden, OnLongAfterHidden, OnAdDisplayed;

#region Event receivers
    public void onAppLovinEventReceived(string inEvent)
    {
        Debug.Log("AppLovin event: " + inEvent);
        switch (inEvent) {
            case("VIDEOBEGAN"):
                if (OnVideoStarted != null)
                    OnVideoStarted();
                break;
            case("VIDEOSTOPPED"):
                if (OnVideoFinished != null)
                    OnVideoFinished();
                break;
            case("REWARDAPPROVED"):
                // Invoke finds the method by its name string, so renaming ReportRewardEarned
                // silently stops the reward event. The event is raised 0.2 s after the approval
                // message.
                Invoke("ReportRewardEarned", 0.2f);
                break;
            case("DISPLAYED"):
                if (OnAdDisplayed != null)
                    OnAdDisplayed();
                break;
            case("REWARDREJECTED"):
            // Rejection, timeout, over-quota and user decline all collapse into the single
            // OnVideoRewardFailed event.
            case("REWARDTIMEOUT"):
            case("REWARDOVERQUOTA"):
            case("USERDECLINED"):
                if (OnVideoRewardFailed != null)
                    OnVideoRewardFailed();
                break;
            case("HIDDENINTER"):
                if (OnAdHidden != null)
                    OnAdHidden();
                // OnAdHidden fires at once and OnLongAfterHidden half a second later, again found
                // by method name.
                Invoke("ReportLongAfterAdHidden", 0.5f);
                break;
            case("LOADEDREWARDED"):
                if (OnLoadedRewardVideo != null)
                    OnLoadedRewardVideo();
                break;
            case("LOADFAILED"):
                if (OnLoadFailed != null)
                    OnLoadFailed();
                break;
        }
    }
#endregion

    private void ReportLongAfterAdHidden()
    {
        if (OnLongAfterHidden != null)
            OnLongAfterHidden();
    }

    private void ReportRewardEarned() {
        if (OnVideoRewardEarned != null)
            OnVideoRewardEarned();
    }
}
