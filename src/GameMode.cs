/// <summary>
/// NewForSaleStatus is the shop's name for the ItemStatus of a slot's newest item for sale, as
/// PersistentPlayerData gives it and SharedUI draws it; each converts to the other.
/// </summary>
public static class GameMode
{
	public struct NewForSaleStatus
	{
		private ItemStatus _Status;

		public static implicit operator NewForSaleStatus(ItemStatus inStatus)
		{
			return new NewForSaleStatus { _Status = inStatus };
		}

		public static implicit operator ItemStatus(NewForSaleStatus inStatus)
		{
			return inStatus._Status;
		}
	}
}
