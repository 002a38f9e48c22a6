using System;
using UnityEngine;

/// <summary>
/// A panel offering one store item (the combo offer, a pack of tokens) that slides in from the
/// right. Buy or No Thanks slide it out and tell the callback whether the player wants to buy.
/// </summary>
[Serializable]
public class InstantPurchase : SlidingPanel
{
	public delegate void HandlePurchaseDelegate(bool inDidBuy);

	[SerializeField]
	private Rect _ItemNameRect = new Rect(20.0f, 120.0f, 520.0f, 70.0f);

	[SerializeField]
	private Rect _DescriptionRect = new Rect(30.0f, 200.0f, 500.0f, 140.0f);

	[SerializeField]
	private Rect _PriceRect = new Rect(20.0f, 350.0f, 520.0f, 60.0f);

	[SerializeField]
	private PrettyButton _BuyButton = new PrettyButton { ButtonRect = new Rect(300.0f, 450.0f, 230.0f, 100.0f), Text = "Buy" };

	[SerializeField]
	private PrettyButton _NoThanksButton = new PrettyButton { ButtonRect = new Rect(30.0f, 450.0f, 230.0f, 100.0f), Text = "No Thanks" };

	private ItemData _Item;

	private HandlePurchaseDelegate _OnPurchase;

	public InstantPurchase() : base(new Rect(40.0f, 180.0f, 560.0f, 600.0f))
	{
	}

	public void Show(string inHeader, ItemData inItem, HandlePurchaseDelegate inOnPurchase)
	{
		_Header = inHeader;
		_Item = inItem;
		_OnPurchase = inOnPurchase;
		SlideIn();
	}

	public void DoGUI(Vector2 inOffset)
	{
		if (!IsVisible)
		{
			return;
		}
		Vector2 origin = DrawPanel(inOffset, new Vector2(BaseMenu.MenuWidth, 0.0f));
		DrawLabel(_ItemNameRect, LM.Localize(_Item.Name), _HeaderStyle, origin);
		DrawLabel(_DescriptionRect, LM.Localize(_Item.Description), _TextStyle, origin);
		DrawLabel(_PriceRect, _Item.FormattedRealMoneyPrice, _TextStyle, origin);

		bool wantsToBuy = _BuyButton.DoGUI(origin);
		bool refused = _NoThanksButton.DoGUI(origin);
		if (IsChoiceTaken(wantsToBuy || refused))
		{
			SlideOut();
			if (_OnPurchase != null)
			{
				_OnPurchase(wantsToBuy);
			}
		}
	}
}
