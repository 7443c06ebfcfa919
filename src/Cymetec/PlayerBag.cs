/*
 * Keeps the player's coin, star and item counts in the inventory of the game controller's current
 * turn config, and forwards adjustments and purchases to the bridge. The count readers return 0 or
 * false when the controller, config or inventory is missing, but the other methods call the
 * controller without a check, so Init must run first. Coin changes go through SetCoinsCount, which
 * turns a target balance into a signed line item. Listeners are told of changes through
 * onInventoryChanged and onCoinsPurchased.
 */
namespace Cymetec
{
public class PlayerBag
{
    public delegate void Callback();
    private static Bridge.IGameController _gameController = null;
    
    /// <summary>
    /// Raised after each local adjustment, after UpdateInventory replaces the inventory, and by
    /// ForceEventOnInventoryChanged.
    /// </summary>
    public static event Callback onInventoryChanged = null;
    public static event Callback onCoinsPurchased = null;
    /// <summary>
    /// A plain delegate field, not an event, so each assignment replaces the earlier pending retry,
    /// and outside code can invoke or clear it.
    /// </summary>
    public static Callback onEarned = null;
    
    public static void Init(Bridge.IGameController gameController)
    {
        _gameController = gameController;
    }
    
    /// <summary>
    /// Example: with 100 coins and a price of 30, a line item of -30 leaves 70, successCallback
    /// runs and the result is true. With 20 coins nothing is deducted and false is returned at
    /// once, even if a later retry succeeds.
    /// </summary>
    public static bool AttemptCoinTransaction(int price, string memo, Callback successCallback, bool canBeEarned)
    {
        int coinCount = GetCoinsCount();
        if (coinCount >= price)
        {
            coinCount -= price;
            SetCoinsCount(coinCount, memo);
            if (successCallback != null)
            {
                successCallback();
            }
            return true;
        }
        else
        {
            if (canBeEarned)
            {
                // Once the host says the coins were earned, the transaction is attempted again
                // (and asked for again if still short). Only the latest one waits.
                onEarned = () => { onEarned = null; AttemptCoinTransaction(price, memo, successCallback, canBeEarned); };
                Bridge.ShowBuyOrEarnCurrency();
            }
            else
            {
                Bridge.ShowIAP();
            }
            return false;
        }
    }

    /// <summary>
    /// Returns 0 when there is no controller, config, inventory or coin quantity, so a missing
    /// inventory reads the same as an empty wallet.
    /// </summary>
    public static int GetCoinsCount()
    {
        int? coinsBalance = null;
        if (_gameController == null)
        {
            return 0;
        }

        Bridge.TurnConfig turnConfig = _gameController.GetTurnConfig();
        if(turnConfig != null && turnConfig.Inventory != null)
        {
            coinsBalance = turnConfig.Inventory.GetCoinsQuantity();
        }

        return coinsBalance.HasValue ? coinsBalance.Value : 0;
    }

    public static int GetStarsCount()
    {
        int? starCount = null;
        
        if(_gameController == null)
        {
            return 0;
        }
        Bridge.TurnConfig turnConfig = _gameController.GetTurnConfig();
        if (turnConfig != null && turnConfig.Inventory != null)
        {
            // Stars are read by the fixed key "Stars", not by a commodity id.
            starCount = turnConfig.Inventory.GetQuantity("Stars");
        }

        return starCount.HasValue ? starCount.Value : 0;
    }

    public static int GetInventoryLineItemCountByKey(string key)
    {
        int? itemCount = null;

        if(_gameController == null)
        {
          return 0;
        }

        Bridge.TurnConfig turnConfig = _gameController.GetTurnConfig();
        if(turnConfig != null && turnConfig.Inventory !=null)
        {
          itemCount = turnConfig.Inventory.GetQuantity(key);
        }

        return itemCount.HasValue ? itemCount.Value:0;
    }

    /// <summary>
    /// Adds awardAmount to the current balance, and a negative amount deducts without any floor at
    /// zero.
    /// </summary>
    public static void AwardCoins(int awardAmount, string memo)
    {
        int coinCount = GetCoinsCount();
        SetCoinsCount(coinCount+awardAmount, memo);
    }

    private static InventoryLineItem InventoryLineItemCoins(int quantity, string memo)
    {
        return new InventoryLineItem(0, quantity, 2, "Coins", memo);
    }

    /// <summary>
    /// Turns the wanted balance into a difference from the balance read now. Example: a balance of
    /// 70 and newCount 120 submit a line item of +50, which AdjustInventory adds locally and sends
    /// to the bridge.
    /// </summary>
    private static void SetCoinsCount(int newCount, string memo)
    {
        int currentCount = GetCoinsCount();
        int delta = newCount - currentCount;

        AdjustInventory(InventoryLineItemCoins(delta, memo));
    }

    /// <summary>
    /// True only when the quantity is known and above zero; a missing controller, config or
    /// inventory gives false.
    /// </summary>
    public static bool IsCommodityPurchased(int commodityID)
    {
        bool owned = false;
        
        if(_gameController == null)
        {
            return false;
        }

        Bridge.TurnConfig turnConfig = _gameController.GetTurnConfig();
        if (turnConfig != null && turnConfig.Inventory != null)
        {
            int? count = turnConfig.Inventory.GetQuantity(commodityID);
            owned = (count.HasValue && (count.HasValue && count.Value > 0));
        }
        return owned;
    }
    
    public static Commodity GetCommodity(int commodityID)
    {
        Bridge.TurnConfig turnConfig = _gameController.GetTurnConfig();
        
        if(turnConfig != null)
        {
            return turnConfig.CommodityByMappedValue(commodityID);
        }
        return null;
    }

    public static Commodity GetCommodity(int commodityID, string denominationName)
    {
        Bridge.TurnConfig turnConfig = _gameController.GetTurnConfig();

        if (turnConfig != null)
        {
            return turnConfig.CommodityByMappedValueAndDenominationType(commodityID, denominationName);
        }
        return null;
    }
    
    /// <summary>
    /// Adds the item to the local inventory and reports the same item to the bridge. The change
    /// event fires even when there is no config and nothing changed.
    /// </summary>
    public static void AdjustInventory(InventoryLineItem item)
    {
        Bridge.TurnConfig turnConfig = _gameController.GetTurnConfig();
        if(turnConfig != null)
        {
            turnConfig.Inventory.AddItem(item);
            Bridge.AdjustInventory(item);
        }
        
        if (onInventoryChanged != null)
        {
            onInventoryChanged();
        }
    }

    /// <summary>
    /// Needs an existing line item for the mapped value, whose commodity id and name are copied
    /// into a new item with the given quantity. An unknown value or a missing config only logs an
    /// error and raises no event.
    /// </summary>
    public static void AdjustInventory(int commodityMappedValue, int quantity, string memo)
    {
        Bridge.TurnConfig turnConfig = _gameController.GetTurnConfig();
        if(turnConfig != null)
        {
            InventoryLineItem item = turnConfig.Inventory.GetLineItem(commodityMappedValue);
        
            if(item != null)
            {
                InventoryLineItem newItem = new InventoryLineItem(commodityMappedValue, quantity,
                                                                    item.CommodityId, item.CommodityName, memo);
                turnConfig.Inventory.AddItem(newItem);
                Bridge.AdjustInventory(newItem);
                
                if (onInventoryChanged != null)
                {
                    onInventoryChanged();
                }
            }
            else
            {
                Bridge.Util.Error("AdjustInventory: attempted to adjust unknown commodity with mappedValue = " + commodityMappedValue);
            }
        }
        else
        {
            Bridge.Util.Error("AdjustInventory: attempted to adjust commodity with mappedValue = " + commodityMappedValue
                + " but turnConfig is null.");
        }
    }

    /// <summary>
    /// Looks up the commodity priced in the named denomination and asks the bridge to buy its IAP
    /// SKU; the inventory is not touched here.
    /// </summary>
    public static void PurchaseCommodityWithCurrencyType(int commodityMappedValue, string denominationName)
    {
        Bridge.TurnConfig turnConfig = _gameController.GetTurnConfig();
        if(turnConfig == null)
        {
            return;
        }
            
        Commodity commodity = turnConfig.CommodityByMappedValueAndDenominationType(commodityMappedValue, denominationName);
        if(commodity != null)
        {
            Bridge.PurchaseCommodity(commodity.IAPSku);
        }
        else
        {
            Bridge.Util.Error("PurchaseCommodity: attempted to purchase unknown commodity with mappedValue = " + commodityMappedValue);
        }
    }

    public static void PurchaseCommodity(int commodityMappedValue)
    {
        Bridge.TurnConfig turnConfig = _gameController.GetTurnConfig();
        if(turnConfig == null)
        {
            return;
        }

        Commodity commodity = turnConfig.CommodityByMappedValue(commodityMappedValue);
        if(commodity != null)
        {
            Bridge.PurchaseCommodity(commodity.IAPSku);
        }
        else
        {
            Bridge.Util.Error("PurchaseCommodity: attempted to purchase unknown commodity with mappedValue = " + commodityMappedValue);
        }
    }
    
    /// <summary>
    /// Replaces the whole inventory, raises onInventoryChanged, then raises onCoinsPurchased only
    /// if the coin balance rose. Example: 50 before and 150 after raises both, while a drop or no
    /// change raises only the first.
    /// </summary>
    public static void UpdateInventory(Inventory inventory)
    {
        int oldCoinsCount = GetCoinsCount();

        Bridge.TurnConfig turnConfig = _gameController.GetTurnConfig();
        if(turnConfig != null)
        {
            turnConfig.Inventory = inventory;
        }

        if (onInventoryChanged != null)
        {
            onInventoryChanged();
        }

        if (GetCoinsCount() > oldCoinsCount && onCoinsPurchased != null)
        {
            onCoinsPurchased();
        }
    }

    public static void ForceEventOnInventoryChanged()
    {
        if (onInventoryChanged != null)
        {
            onInventoryChanged();
        }
    }
}
}
