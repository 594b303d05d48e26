// Stand-in for Unibill's item and event types (PurchasableItem, PurchaseEvent, UnibillState).
// Written from the scripts' calls: Id, localizedPriceString, PurchasedItem, UnibillState.SUCCESS.
namespace Unibill
{
	public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

	public class PurchasableItem
	{
		public string Id { get; private set; }
		public string localizedPriceString { get; private set; }

		public PurchasableItem (string id, string localizedPriceString)
		{
			Id = id;
			this.localizedPriceString = localizedPriceString;
		}
	}

	public class PurchaseEvent
	{
		public PurchasableItem PurchasedItem { get; private set; }

		public PurchaseEvent (PurchasableItem purchasedItem)
		{
			PurchasedItem = purchasedItem;
		}
	}
}
