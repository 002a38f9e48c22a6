using System;
using UnityEngine;

/// <summary>
/// This modal is drawn by the owning menu's OnGUI. It takes coins to skip a mission, or hands off
/// to the buy-gold flow.
/// </summary>
[Serializable]
public class SkipMissionDialog
{
	[SerializeField]
	private Rect _BackgroundRect = new Rect( 0, 0, 640, 100 );

	[SerializeField]
	private GUIStyle _HeaderStyle;

	[SerializeField]
	private Rect _PromptBackgroundRect = new Rect( 0, 0, 640, 100 );

	[SerializeField]
	private Rect _HeaderRect  = new Rect( 0, 0, 640, 100 );

	[SerializeField]
	private string _HeaderText = "Skip Mission";

	[SerializeField]
	private Vector2 _HeaderShadowOffset = new Vector2( 2.0f, 2.0f );
	
	[SerializeField]
	private Rect _MissionTitleRect  = new Rect( 0, 0, 640, 100 );

	[SerializeField]
	private Vector2 _MissionTitleShadowOffset = new Vector2( 2.0f, 2.0f );

	[SerializeField]
	private GUIStyle _MissionTitleStyle;

	[SerializeField]
	private Rect _MissionRect  = new Rect( 0, 0, 640, 100 );

	[SerializeField]
	private Vector2 _MissionShadowOffset = new Vector2( 2.0f, 2.0f );

	[SerializeField]
	private GUIStyle _MissionStyle;

	[SerializeField]
	private Vector2 _CancelButtonOffset = new Vector2( 0.0f, 0.0f );
	
	[SerializeField]
	private Rect _IconRect = new Rect( 0, 0, 40, 40 );

	[SerializeField]
	private Rect _IconFrameRect = new Rect( 0, 0, 40, 40 );

	[SerializeField]
	private Texture2D _IconFrameTexture;

	[SerializeField]
	private PrettyButton _SkipButton;

	[SerializeField]
	private Vector2 _GoldAndLevelOffset = new Vector2( 0.0f, 0.0f );

	private Mission _Mission;

	private Action _OnWantsToBuyMoreGold;

	public bool IsVisible
	{
		get; private set;
	}

	public void Show( Mission inMission, Action inOnWantsToBuyMoreGold )
	{
		IsVisible = true;
		_Mission = inMission;
		// "n0" adds group separators to the cost.
		_SkipButton.ContentText = " " + inMission.Cost.ToString("n0");
		_OnWantsToBuyMoreGold = inOnWantsToBuyMoreGold;
	}
	
	public void DoGUI()
	{
		if( IsVisible )
		{
			SharedUI.Instance.DrawFullScreenTint();

			SharedUI.Instance.DrawVellum( _BackgroundRect );

			
			Vector2 offset = new Vector2( _BackgroundRect.x, _BackgroundRect.y );


			UIUtils.LabelWithDropShadow( UIUtils.GetOffsetRect( _HeaderRect, offset ), LM.Localize(_HeaderText), _HeaderStyle, _HeaderShadowOffset );
			SharedUI.Instance.DrawTintedBackground( UIUtils.GetOffsetRect( _PromptBackgroundRect, offset ) );
			GUI.DrawTexture( UIUtils.GetOffsetRect( _IconRect, offset ), _Mission.Icon );
			GUI.DrawTexture( UIUtils.GetOffsetRect( _IconFrameRect, offset ), _IconFrameTexture ); 

			string description;
			// Each objective's goal fills placeholders {0}, {1} and so on in order. A localized
			// description with more placeholders than objectives makes string.Format throw.
			object[] localizeArgs = new object[_Mission.ObjectiveList.Count];
			for(int i = 0; i < _Mission.ObjectiveList.Count; i++)
			{
				localizeArgs[i] = _Mission.ObjectiveList[i].Goal;
			}
			description = string.Format( LM.Localize( _Mission.Description ), localizeArgs );

			UIUtils.LabelWithDropShadow( UIUtils.GetOffsetRect( _MissionTitleRect, offset ), LM.Localize(_Mission.Name), _MissionTitleStyle, _MissionTitleShadowOffset );
			UIUtils.LabelWithDropShadow( UIUtils.GetOffsetRect( _MissionRect, offset ), description, _MissionStyle, _MissionShadowOffset );
			
			SharedUI.Instance.PlayerGoldAndLevelDisplay.DoGUI( _GoldAndLevelOffset );

			// While the not-enough-gold popup is up, skip and cancel are not drawn, so only the
			// popup takes input.
			if( SharedUI.Instance.PopupDialog.IsVisible )
			{
				SharedUI.Instance.PopupDialog.DoGUI();
			}
			else
			{
				if( _SkipButton.DoGUI( offset ) )
				{
					TryToSkipMission();
				}
				
				if( SharedUI.Instance.DoCancelButton( _CancelButtonOffset + offset ) || Input.GetKeyDown( KeyCode.Escape ) && Event.current.type == EventType.KeyDown )
				{
					UIAudioManager.Instance.PlayUIAudio(SharedUI.Instance.ButtonPressClip);
					IsVisible = false;
				}
			}
		}
	}

	public void TryToSkipMission()
	{
		// An exact balance is enough. The coins are taken before the mission is marked skipped.
		if( PersistentPlayerData.Instance.CoinCount >= _Mission.Cost )
		{
			PersistentPlayerData.Instance.AddCoins( -_Mission.Cost );
			MissionEventHandler.Instance.SkipMission( _Mission );

			Analytics.Instance.SendEvent("Skipped Mission", "ID", _Mission.ID);

			IsVisible = false;
		}
		else
		{
			SharedUI.Instance.ShowNotEnoughGold( HandleNotEnoughGoldChoice );
		}
	}

	public void HandleNotEnoughGoldChoice( int inChoiceIndex )
	{
		if( inChoiceIndex == 1 )
		{
			// The dialog is hidden before the callback so it is closed by the time the gold menu
			// is pushed. Show always sets this callback, so it is never null here.
			IsVisible = false;

			_OnWantsToBuyMoreGold.Invoke();
		}
	}
}
