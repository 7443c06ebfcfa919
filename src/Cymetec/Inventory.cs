/*
 * Keeps a list of commodity line items and finds them by key, mapped value or ID, each lookup
 * being a linear scan that returns the first match or -1. AddItem merges an item into a matching
 * entry or appends it, refusing any change that would leave a quantity below zero. Lookups return
 * the stored line item objects themselves, so editing a returned item changes the inventory.
 */
using System.Collections.Generic;


namespace Cymetec
{
    public class Inventory 
    {
		public const string COMMODITY_KEY_COINS = "Coins";
		public const string COMMODITY_KEY_STARS = "Stars";

		/// <summary>
		/// GetCoinsQuantity finds coins by this ID rather than by key or mapped value.
		/// </summary>
		public const int COMMODITY_ID_COINS = 2;
		public const int COMMODITY_MAPPED_VALUE_COINS = 00;
        
		public List<InventoryLineItem> LineItems;

        /// <summary>
        /// Keeps the caller's list itself, not a copy, so later changes through either reference
        /// are seen by both.
        /// </summary>
        public Inventory(List<InventoryLineItem> lineItems)
        {
            LineItems = lineItems;
        }

        public Inventory()
        {
            LineItems = new List<InventoryLineItem>();    
        }
        
        /// <summary>
        /// Returns null when no item has this key; a null key matches items whose CommodityKey was
        /// never set.
        /// </summary>
        public InventoryLineItem GetLineItem(string commodityKey) {
            int index = CommodityIndexByKey(commodityKey);
            if (index >= 0) return LineItems[index];

            return null;
        }

        public InventoryLineItem GetLineItem(int commodityMappedValue)
        {
            int index = CommodityIndex(commodityMappedValue);
            if (index >= 0)
                return LineItems[index];

            return null;
        }

        /// <summary>
        /// The nullable result lets a missing commodity (null) be told apart from one held at zero.
        /// </summary>
        public int? GetQuantity(string commodityKey) {
            int index = CommodityIndexByKey(commodityKey);
            if (index >= 0) return LineItems[index].Quantity;

            return null;
        }

        public int? GetQuantity(int commodityMappedValue)
        {
            int index = CommodityIndex(commodityMappedValue);
            if (index >= 0)
                return LineItems[index].Quantity;

            return null;
        }

		public int? GetCoinsQuantity()
		{
			int index = CommodityIndexByID(COMMODITY_ID_COINS);
			if (index >= 0) {
				return LineItems[index].Quantity;
			}

			return null;
		}
		
		/// <summary>
		/// Quantities are summed, so a negative Quantity withdraws. Example: an entry holding 5
		/// plus an item of -3 leaves 2, while -7 would give -2 and throws with the entry unchanged.
		/// With no match the item object itself is appended, and only if its quantity is zero or
		/// more.
		/// </summary>
		public void AddItem(InventoryLineItem item)
		{
			int index = -1;
            
			// A mapped value of 0 counts as unset, so matching falls back to CommodityId, which
			// also defaults to 0.
			if(item.CommodityMappedValue != 0) {
				index = CommodityIndex(item.CommodityMappedValue);
			} else {
				index = CommodityIndexByID(item.CommodityId);
			}

			if (index >= 0) {
                if (LineItems[index].Quantity + item.Quantity < 0) {
                        throw new System.ArgumentException("Resulting Commodity Quantity shouldn't go lower than 0", "commodity");
                    }
				LineItems[index].Quantity += item.Quantity;
			}
			else {
				if (item.Quantity < 0)
				{
					throw new System.ArgumentException("Cannot create new entry for Commodity with negative Quantity.", "commodity");
				}
                LineItems.Add (item);
            }
        }

        private int CommodityIndexByKey(string commodityKey)
        {
            for (int i = 0; i < LineItems.Count; i++)
            {
                InventoryLineItem li = LineItems[i];
                if (li.CommodityKey == commodityKey) return i;
            }
            return -1;
        }
		
        private int CommodityIndex(int commodityMappedValue)
        {
            for (int i = 0; i < LineItems.Count; i++)
            {
                InventoryLineItem li = LineItems[i];
                if (li.CommodityMappedValue == commodityMappedValue) return i;
            }
            return -1;
        }

		private int CommodityIndexByID(int commodityID)
		{
			for (int i = 0; i < LineItems.Count; i++)
			{
				InventoryLineItem li = LineItems[i];
				if (li.CommodityId == commodityID) return i;
			}
			return -1;
		}
		
		/// <summary>
		/// A comma follows every item, giving "Inventory items = [ (...), (...), ]", or "Inventory
		/// items = [ ]" when empty.
		/// </summary>
		public override string ToString ()
		{
			string text = "Inventory items = [ ";
			foreach (InventoryLineItem item in LineItems) {
				text += item +", ";
			}
			return text + "]";		
		}
    }

    public class InventoryLineItem
    {
        public string CommodityName;
        public int CommodityId;
        public int CommodityMappedValue;
        public int Quantity;
        public string CommodityKey;
        public string Memo = "Unknown";

        public InventoryLineItem()
        {
            
        }

        public InventoryLineItem(int mappedValue, int quantity, int id = 0, string name = "defaultUnknownItem", string memo = "n/a")
        {
            CommodityName = name;
            Quantity = quantity; 
            CommodityMappedValue = mappedValue; 
            CommodityId = id;
            Memo = memo;
        }
		
        /// <summary>
        /// CommodityId and CommodityKey stay at 0 and null and Memo stays "Unknown", so AddItem
        /// matches this item by mapped value unless that is 0.
        /// </summary>
        public InventoryLineItem(Commodity commodity)
        {
            CommodityName = commodity.Name;
            CommodityMappedValue = commodity.MappedValue;
            Quantity = commodity.Quantity;
        }
		
		public override string ToString ()
		{
			return string.Format("( name = {0}, id = {1}, key = {2} map = {3}, quantity = {4}, )",CommodityName, CommodityId, CommodityKey, CommodityMappedValue, Quantity);
		}
    }
}
