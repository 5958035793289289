// Stand-in for the device's in-app billing service (the store app that DRATADEXInAppPlugin talks to).
// No store can be reached from this machine, so it answers unpaid: it sells no products, holds no
// balance and declines every purchase. Only a test's own call to ApprovePurchases(true) makes it take
// payments; it then issues local receipts with no signature, which the game's server check still has
// to accept.
using System.Collections.Generic;

public static class InAppStore
{
	public class Order
	{
		public string productId;
		public int quantity;
		public string userId;
		public string orderKey;
		public string orderId;
		public string receipt;
		public string signature = string.Empty;		// no signing key exists here
	}

	static bool s_approve = false;
	static int s_orderCount = 0;
	static readonly List<Order> s_unfinished = new List<Order>();

	/// <summary>For tests only: true makes later purchases succeed, false declines them again.</summary>
	public static void ApprovePurchases(bool approve)
	{
		s_approve = approve;
	}

	/// <summary>The paid order, or null when the purchase is declined.</summary>
	public static Order Buy(string productId, int quantity, string userId, string orderKey)
	{
		if (!s_approve)
			return null;
		Order o = new Order();
		o.productId = productId;
		o.quantity = quantity;
		o.userId = userId;
		o.orderKey = orderKey;
		o.orderId = "LOCAL." + (++s_orderCount);
		o.receipt = "{\"orderId\":\"" + Quote(o.orderId) + "\",\"productId\":\"" + Quote(productId)
			+ "\",\"developerPayload\":\"" + Quote(orderKey) + "\",\"quantity\":" + quantity + "}";
		s_unfinished.Add(o);
		return o;
	}

	/// <summary>Paid orders of the user that the game has not finished yet.</summary>
	public static Order[] Unfinished(string userId)
	{
		return s_unfinished.FindAll(o => o.userId == userId).ToArray();
	}

	public static void Finish(Order order)
	{
		s_unfinished.Remove(order);
	}

	/// <summary>The user's store balance; -1, as no balance account exists here.</summary>
	public static int Balance(string userId)
	{
		return -1;
	}

	static string Quote(string s)
	{
		return s == null ? string.Empty : s.Replace("\\", "\\\\").Replace("\"", "\\\"");
	}
}
