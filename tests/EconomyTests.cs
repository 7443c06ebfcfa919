/*
 * Checks coin charges, purchases and inventory arithmetic against a simulated host. Each PlayerBag
 * test first starts a fresh game with NewTurn, then feeds host messages through Game.FromHost and
 * reads what the game sent back with Game.WaitForSent. A coin charge either happens at once or
 * waits on later host replies, and a purchase stays unpaid until an inventory update arrives.
 * Inventory and Commodity are exercised directly, with no host involved.
 */
using System;
using System.Collections.Generic;
using Cymetec;
using Xunit;

public class EconomyTests
{
	[Fact]
	public void CoinTransactionWithEnoughCoinsPaysAndTellsTheHost()
	{
		NewTurn();
		bool played = false;

		Assert.True(PlayerBag.AttemptCoinTransaction(100, "Green fee", () => played = true, true));

		Assert.True(played);
		// The sample turn starts with 425 coins, so 425 - 100 leaves 325.
		Assert.Equal(325, PlayerBag.GetCoinsCount());
		// The charge reaches the host as a collected line item whose coin quantity is negative.
		Dictionary<string, object> item = InventoryCollected(Game.WaitForSent(7));
		Assert.Equal(-100, item["Quantity"]);
		Assert.Equal(Inventory.COMMODITY_ID_COINS, item["CommodityId"]);
	}

	[Fact]
	public void CoinTransactionShortOfCoinsWaitsForTheHostToEarnThem()
	{
		NewTurn();
		int played = 0;
		// An inventory update that sets the coins to 1500, enough for the 1000 fee.
		const string Coins1500 = "{'Message':1002,'Config':{'Inventory':{'LineItems':[{'CommodityId':2,'CommodityMappedValue':0,'Quantity':1500}]}}}";
		try
		{
			// 1000 is more than the 425 held, so nothing is charged yet and the game asks the host
			// for coins.
			Assert.False(PlayerBag.AttemptCoinTransaction(1000, "Green fee", () => played++, true));
			Assert.NotNull(Game.WaitForSent(23));

			// Earned, but still short: asked again, nothing charged.
			Game.Host.Clear();
			Game.FromHost("{'Message':1022}");
			Assert.NotNull(Game.WaitForSent(23));
			Assert.Equal(0, played);

			// With the coins there, the fee is charged once and its callback runs once.
			Game.FromHost(Coins1500);
			// Clearing the host here lets WaitForSent and Assert.Single see only what this step
			// sends.
			Game.Host.Clear();
			Game.FromHost("{'Message':1022}");
			// A second reply must not charge again: played stays 1 and the coins stay at 1500 -
			// 1000 = 500.
			Game.FromHost("{'Message':1022}");
			Assert.Equal(1, played);
			Assert.Equal(500, PlayerBag.GetCoinsCount());
			Assert.Equal(-1000, InventoryCollected(Game.WaitForSent(7))["Quantity"]);
			Assert.Single(Game.Sent(), (Dictionary<string, object> m) => Convert.ToInt32(m["Message"]) == 7);

			// Not earned: the waiting transaction is dropped.
			Assert.False(PlayerBag.AttemptCoinTransaction(1000, "Green fee", () => played++, true));
			Game.FromHost("{'Message':1023}");
			// After the transaction is dropped, neither the coins nor a later reply bring its
			// callback back.
			Game.FromHost(Coins1500);
			Game.FromHost("{'Message':1022}");
			Assert.Equal(1, played);

			// A price that cannot be earned sends the player to the store instead.
			Assert.False(PlayerBag.AttemptCoinTransaction(2000, "Mulligan", () => played++, false));
			Assert.NotNull(Game.WaitForSent(2));
		}
		finally
		{
			// The handler is static, so it is cleared even when an assertion fails, keeping it out
			// of later tests.
			PlayerBag.onEarned = null;
		}
	}

	[Fact]
	public void PurchaseSendsTheSkuAndStaysUnpaidUntilTheHostUpdatesTheInventory()
	{
		NewTurn();
		int changed = 0;
		int coinsPurchased = 0;
		PlayerBag.Callback onChanged = () => changed++;
		PlayerBag.Callback onCoins = () => coinsPurchased++;
		PlayerBag.onInventoryChanged += onChanged;
		PlayerBag.onCoinsPurchased += onCoins;
		try
		{
			// The purchase request carries commodity 8's SKU for the Star currency.
			PlayerBag.PurchaseCommodityWithCurrencyType(8, "Star");

			Assert.Equal("iosfreeminigolfcoursewinterstar", ((Dictionary<string, object>)Game.WaitForSent(8)["Results"])["PurchaseCommodity"]);
			// Running frames shows that time alone doesn't mark the item as bought.
			Game.Frames(5);
			Assert.False(PlayerBag.IsCommodityPurchased(8));

			// Coins arrive as commodity 2 and the course as commodity 7 with mapped value 8, so
			// each event fires once.
			Game.FromHost("{'Message':1002,'Config':{'Inventory':{'LineItems':[{'CommodityId':2,'CommodityMappedValue':0,'Quantity':500},{'CommodityId':7,'CommodityMappedValue':8,'Quantity':1}]}}}");

			Assert.True(PlayerBag.IsCommodityPurchased(8));
			Assert.Equal(500, PlayerBag.GetCoinsCount());
			Assert.Equal(1, changed);
			Assert.Equal(1, coinsPurchased);
		}
		finally
		{
			PlayerBag.onInventoryChanged -= onChanged;
			PlayerBag.onCoinsPurchased -= onCoins;
		}
	}

	[Fact]
	public void InventoryMatchesByMappedValueOrElseByIdAndNeverGoesBelowZero()
	{
		Inventory inventory = new Inventory();
		inventory.AddItem(new InventoryLineItem(0, 50, Inventory.COMMODITY_ID_COINS, "Coins"));
		inventory.AddItem(new InventoryLineItem(8, 1, 7, "Winter"));

		// This merges into the coin line: 50 - 20 = 30.
		inventory.AddItem(new InventoryLineItem(0, -20, Inventory.COMMODITY_ID_COINS));
		// Mapped value 8 matches the existing line despite id 99, so the quantity is 1 + 2 = 3 and
		// there are still two lines.
		inventory.AddItem(new InventoryLineItem(8, 2, 99));

		Assert.Equal(30, inventory.GetCoinsQuantity());
		Assert.Equal(3, inventory.GetQuantity(8));
		Assert.Equal(2, inventory.LineItems.Count);
		// Taking 31 from 30 would drop below zero, so it throws and leaves 30.
		Assert.Throws<ArgumentException>(() => inventory.AddItem(new InventoryLineItem(0, -31, Inventory.COMMODITY_ID_COINS)));
		Assert.Equal(30, inventory.GetCoinsQuantity());
		// A negative quantity for an item not held throws and adds no line.
		Assert.Throws<ArgumentException>(() => inventory.AddItem(new InventoryLineItem(5, -1, 5)));
		Assert.Null(inventory.GetQuantity(5));
	}

	[Fact]
	public void OnlyDollarPricesShowCents()
	{
		Commodity dollars = new Commodity(8, 1, "sku", "Winter", 1.5m);
		dollars.DenominationCommodityName = "US Dollar";
		Commodity stars = new Commodity(8, 1, "sku", "Winter", 12.9m);
		stars.DenominationCommodityName = "Star";

		Assert.Equal("1.50", dollars.PriceAsString);
		// 12.9 in stars shows as "12": cut off, not rounded.
		Assert.Equal("12", stars.PriceAsString);
	}

	/// <summary>The host starts a game with the game's own first sample turn (425 coins).</summary>
	private static void NewTurn()
	{
		Game.Reset();
		Game.FromHost(Game.Flow.GetGameBlob(0));
		// Clearing the host leaves each test only its own sent messages to wait for.
		Game.Host.Clear();
	}

	private static Dictionary<string, object> InventoryCollected(Dictionary<string, object> message)
	{
		// The message's Results.InventoryCollected array, first entry.
		return (Dictionary<string, object>)((object[])((Dictionary<string, object>)message["Results"])["InventoryCollected"])[0];
	}
}
