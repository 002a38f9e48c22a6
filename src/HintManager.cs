using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The wrap-up hints, from Resources/HintManager. They take turns: each wrap-up gets the next one
/// whose offer still stands.
/// </summary>
public class HintManager : ScriptableObject
{
	[SerializeField]
	private List<Hint> _Hints = new List<Hint>();

	private int _LastHintIndex = -1;

	private static HintManager _Instance = null;
	public static HintManager Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = Resources.Load("HintManager") as HintManager;
			}
			return _Instance;
		}
	}

	/// <summary>
	/// Null when no hint's offer stands.
	/// </summary>
	public Hint GetWrapUpHint()
	{
		for (int i = 1; i <= _Hints.Count; ++i)
		{
			int index = (_LastHintIndex + i) % _Hints.Count;
			if (IsHintAvailable(_Hints[index]))
			{
				_LastHintIndex = index;
				return _Hints[index];
			}
		}
		return null;
	}

	/// <summary>
	/// An item hint stands while the shop would sell it (not owned, not locked), a reward hint
	/// until it has been had, a Facebook hint while the player is signed out (or in, to like and
	/// invite), a video hint while a video can be watched for its item.
	/// </summary>
	private bool IsHintAvailable(Hint inHint)
	{
		PersistentPlayerData data = PersistentPlayerData.Instance;
		NORVEVOFacebookManager facebook = NORVEVOFacebookManager.Instance;
		switch (inHint.HintType)
		{
			case Hint.Type.Item:
				ItemStatus status = data.GetItemStatus(inHint.Item.IDString);
				List<ItemData> slotItems = ItemManager.Instance.GetItemsForSlot(inHint.Item.ItemSlotType);
				return (status == ItemStatus.ForSale || status == ItemStatus.NewlyUnlocked) &&
					FancyItemShopMenu.GetItemLockFlags(slotItems, inHint.Item, slotItems.IndexOf(inHint.Item)) == ItemLockFlags.NotLocked;
			case Hint.Type.RateApp:
				return !data.HasGoneToRateGame;
			case Hint.Type.VideoAd:
				return TuningVariables.Instance.IsVideoAdAllowed && Ads.Instance.IsVideoAvailableForItem(inHint.Item);
			case Hint.Type.SignInFacebook:
				return facebook.IsFacebookSupported && !facebook.IsLoggedIn && !data.HasRewardForSigningInFacebook;
			case Hint.Type.PostOnFacebook:
				return facebook.IsFacebookSupported && !facebook.IsLoggedIn;
			case Hint.Type.LikeOnFacebook:
				return facebook.IsLoggedIn && !data.HasRewardForLikingOnFacebook;
			case Hint.Type.InviteOnFacebook:
				return facebook.IsLoggedIn;
		}
		return true;
	}
}
