/*
 * Draws the daily-mission toast for a set time and shows the shared popup dialog during play. The
 * popup is drawn from this OnGUI until the dialog reports it is no longer visible.
 */
using System;
using UnityEngine;

/// <summary>
/// The in-game overlay: the daily mission progress toast and the game's popups.
/// </summary>
public class HUD : MonoBehaviour
{
    [SerializeField]
    private DailyMissionToast _DailyMissionToast;
    [SerializeField]
    private Vector2 _DailyMissionToastOffset = new Vector2(120f, 40f);
    [SerializeField]
    private float _DailyMissionToastDuration = 3f;

    private float _DailyMissionToastHideTime = -1f;
    private bool _IsShowingPopup = false;

    public void ShowDailyMissionProgressToast()
    {
        _DailyMissionToast.InitText();
        // The hide time uses time since the level loaded, so a new level's clock starts again at
        // 0.
        _DailyMissionToastHideTime = Time.timeSinceLevelLoad + _DailyMissionToastDuration;
    }

    public void ShowPopup(PopupParams inPopupParams, Action<int> inOnChoice)
    {
        SharedUI.Instance.PopupDialog.ShowWithHeader(inPopupParams.Header, inPopupParams.Prompt, inPopupParams.Option0, inPopupParams.Option1, inOnChoice);
        // This flag only keeps the popup drawn here; OnGUI clears it once the dialog has slid out.
        _IsShowingPopup = true;
    }

    public void HidePopup()
    {
        SharedUI.Instance.PopupDialog.SlideOut();
    }

    void OnGUI()
    {
        if (Time.timeSinceLevelLoad < _DailyMissionToastHideTime)
        {
            _DailyMissionToast.DoGUI(_DailyMissionToastOffset);
        }
        // The popup is drawn here until it has slid out.
        _IsShowingPopup = _IsShowingPopup && SharedUI.Instance.PopupDialog.IsVisible;
        if (_IsShowingPopup)
        {
            SharedUI.Instance.PopupDialog.DoGUI();
        }
    }
}
