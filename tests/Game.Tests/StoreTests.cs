/*
 * Builds the plugin and a callback on a fresh engine, counting failures and keeping the paid
 * arguments. An unapproved buy must fail once and pay nothing. An approved buy must then succeed
 * with its order id in the receipt slot.
 */
using UnityEngine;
using Xunit;

// The billing rule: the store plugin fails a purchase unless the test itself approves it.
[Collection("engine")]
public class StoreTests
{
	[Fact]
	public void Purchase_FailsUnlessApprovedByTheTest()
	{
		Fresh.Engine();
		DRATADEXInAppPlugin plugin = new GameObject("inapp").AddComponent<DRATADEXInAppPlugin>();
		InAppCallBack cb = new InAppCallBack();
		int failed = 0;
		string[] paid = null;
		cb.SetBuyFailedDelegate(() => failed++);
		cb.SetBuySuccessDelegate((pid, args) => paid = args);
		plugin.setCallback(cb);
		plugin.createPlugin();

		plugin.iapBuyItem("gem_100", 1, "user1", "order1");
		EngineLoop.Frame();
		Assert.Equal(1, failed);
		Assert.Null(paid);

		InAppStore.ApprovePurchases(true);
		try
		{
			plugin.iapBuyItem("gem_100", 1, "user1", "order2");
			EngineLoop.Frame();
		}
		finally
		{
			// Reset in finally so approval never outlives this test, even if the buy throws.
			InAppStore.ApprovePurchases(false);
		}
		Assert.Equal(1, failed);
		Assert.NotNull(paid);
		Assert.Contains("order2", paid[DRATADEXInAppPlugin.GOOGLEPLAY_RECEIPT]);
		plugin.iapBuyFinish();
		Fresh.Engine();
	}
}
