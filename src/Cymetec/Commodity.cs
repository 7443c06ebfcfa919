/*
 * Describes a commodity with quantity, store sku, mapped value, price and denomination, built
 * either from an inventory line item or from explicit values.
 */
namespace Cymetec
{
	public class Commodity
	{
		public int Quantity;
		public string IAPSku = string.Empty;
		// The host's name for IAPSku.
		public string Sku { get { return IAPSku; } set { IAPSku = value; } }
		public int MappedValue;
		public string Name = string.Empty;
		public decimal Price;
		public int DenonimationCommodityId;
		public string DenominationCommodityName = string.Empty;

		public Commodity ()
		{
		}
		
		/// <summary>
		/// Takes only name, mapped value and quantity; sku, price and denomination keep their
		/// defaults.
		/// </summary>
		public Commodity (InventoryLineItem item)
		{
			Name = item.CommodityName;
			MappedValue = item.CommodityMappedValue;
			Quantity = item.Quantity;
		}
		
		public Commodity (int mappedValue, int quantity, string sku = "NOSKU", string name = "defaultUnknownName", decimal price = 0)
		{
			this.Name = name;
			this.IAPSku = sku;
			this.MappedValue = mappedValue;
			this.Quantity = quantity;
			this.Price = price;
		}
		
		/// <summary>
		/// Dollar prices use fixed-point format; any other denomination truncates toward zero, so a
		/// price of 4.99 shows as "4".
		/// </summary>
		public string PriceAsString
		{
			get {
				if (DenominationCommodityName == Cymetec.DenominationCommodityName.DenominationDollarUS)
				{
					return Price.ToString("F");
				}
				else
				{
					return ((int)Price).ToString();
				}
			} 
		}
	}
}
