/*
 * Models one achievement read from a dictionary of JSON values and turns it back into a dictionary
 * with the same keys. Enum fields travel as Int32 codes. ValidTo holds a JSON date string, which
 * GetDateFromString reads as UTC milliseconds since the Unix epoch.
 */
using System;
using System.Collections.Generic;

using JsonFx.Json;

namespace Cymetec.V4
{
public class Achievement
{
	/*
	 * Keys for dictionary representation
	 */
	private const string IdKey = "Id";
	private const string TitleKey = "Title";
	private const string MetricKey = "Metric";
	private const string MetricQuantityKey = "MetricQuantity";
	private const string MetricProgressKey = "MetricProgress";
	private const string StatusKey = "Status";
	private const string RewardTypeKey = "RewardType";
	private const string RewardCommodityKey = "RewardCommodityId";
	private const string ValidToKey = "ValidTo";
	private const string InternalMetricKey = "InternalMetric";
	private const string OrderKey = "Order";
	private const string CoinPriceKey = "CoinPrice";
	private const string ScopeKey = "Scope";
	private const string RewardQuantityKey = "RewardQuantity";
	
	public int Id;
	public int MetricQuantity;
	public int MetricProgress;
	public AchievementStatus Status;
	public AchievementRewardType RewardType;
	public int RewardCommodityId;
	public int Order;
	public int CoinPrice;
    public AchievementScope Scope = AchievementScope.Default;
	public int RewardQuantity;
    /// <summary>
    /// isDaily, coinReward and minutesRemaining keep these defaults, since neither the constructor
    /// nor DictionaryRepresentation touches them.
    /// </summary>
    public bool isDaily = false;
    public int coinReward;
    public int minutesRemaining = 1440;
    public string Title = "";
    public string Metric = "";
    public string ValidTo = "";
    public string InternalMetric = "";

    /// <summary>
    /// Every key except ValidTo is required: a missing key throws KeyNotFoundException, and a value
    /// not boxed as Int32 or string throws InvalidCastException. Without ValidTo the field stays
    /// empty.
    /// </summary>
    public Achievement(Dictionary<string,object> dict)
	{
		Id = (Int32)dict[IdKey];
		Title = (string)dict[TitleKey];
		MetricQuantity = (Int32)dict[MetricQuantityKey];
		MetricProgress = (Int32)dict[MetricProgressKey];
		Status = (AchievementStatus)((Int32)dict[StatusKey]);
		Metric = (String)dict[MetricKey];
		RewardType = (AchievementRewardType)((Int32)dict[RewardTypeKey]);
		RewardCommodityId = (Int32)dict[RewardCommodityKey];
		if(dict.ContainsKey(ValidToKey))
		{
			ValidTo = (string)dict[ValidToKey];
		}
		InternalMetric = (String)dict[InternalMetricKey];
		Order = (Int32)dict[OrderKey];
		CoinPrice = (Int32)dict[CoinPriceKey];
		Scope = (AchievementScope)((Int32)dict[ScopeKey]);
		RewardQuantity = (Int32)dict[RewardQuantityKey];
	}
	
	/// <summary>
	/// Writes all fourteen keys, ValidTo included even when empty, with enums as their Int32 codes,
	/// so the constructor can read the result back.
	/// </summary>
	public Dictionary<string,object> DictionaryRepresentation()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		
		dict[IdKey] = Id;
		dict[TitleKey] = Title;
		dict[MetricQuantityKey] = MetricQuantity;
		dict[MetricProgressKey] = MetricProgress;
		dict[StatusKey] = (Int32)Status;
		dict[MetricKey] = Metric;
		dict[RewardTypeKey] = (Int32)RewardType;
		dict[RewardCommodityKey] = RewardCommodityId;
		dict[ValidToKey] = ValidTo;
		dict[InternalMetricKey] = InternalMetric;
		dict[OrderKey] = Order;
		dict[CoinPriceKey] = CoinPrice;
		dict[ScopeKey] = (Int32)Scope;
		dict[RewardQuantityKey] = RewardQuantity;
		
		return dict;
	}
	
	// this is an interesting little function due to how json serializes dates as
	// of "/Date(1349297175073+0000)/
	//
	// create a date in true milliseconds since the unix epoch: new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)
	static DateTime GetDateFromString(string s)
	{
		// Example: "/Date(1349297175073+0000)/" yields "1349297175073", read as milliseconds since
		// the Unix epoch in UTC. The offset after "+" or "-" is ignored.
		int index = s.IndexOf("(") + 1;
	    // Searching from one past the digits' start keeps a leading minus in the number, so
	    // "/Date(-100)/" yields "-100". With no "(", index is 0 and the digits are taken from the
	    // start of the string. An empty string finds no end and fails.
	    int sub = s.IndexOfAny(new char[] { '+', '-', ')' }, Math.Min(index + 1, s.Length));
		if(index < 0 || sub < 0 || sub <= index)
		{
			UnityEngine.Debug.LogError("AchievementV4: GetValidToDate: bad ValidToString string " + s);
			// Bad input logs an error and falls back to the current local time instead of
			// throwing.
			return DateTime.Now;
		}
		
		string substr = s.Substring(index, sub-index);
		long dateInMilliseconds = 0;
		if(!long.TryParse(substr, out dateInMilliseconds))
		{
			UnityEngine.Debug.LogError("AchievementV4: GetValidToDate: bad ValidToString string " + s);
			return DateTime.Now;
		}
		
		DateTime dtDateTime = new DateTime(1970,1,1,0,0,0,DateTimeKind.Utc);
		
		dtDateTime = dtDateTime.AddMilliseconds(dateInMilliseconds);

		return dtDateTime;
	}
	
	/// <summary>
	/// Logs the current time next to the parse of a string whose digits sit between "Date(" and
	/// "+", for checking by eye.
	/// </summary>
	public static void TestDateConversion()
	{
		string str = "asdfafdDate(1349297175073+123124)adsfadfs";
		string now = DateTime.Now.ToString();
		string conv = GetDateFromString(str).ToString();
		
		UnityEngine.Debug.Log(String.Format("Now: {0} \n Conversion: {1}", now, conv));
	}
	
	/// <summary>
	/// The DateTime.Now fallback is already local, so ToLocalTime leaves it unchanged.
	/// </summary>
	public DateTime ValidToDateInLocalTime()
	{
		return GetDateFromString(ValidTo).ToLocalTime();
	}
	
	/// <summary>
	/// Serializes the public fields with JsonWriter, including the three that the dictionary form
	/// leaves out.
	/// </summary>
	public override String ToString()
	{
		return JsonWriter.Serialize(this);
	}
}
}
