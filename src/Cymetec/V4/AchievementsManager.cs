/*
 * Lazily creates one manager that listens to bridge messages and raises events for completed
 * achievements and achievement summaries. It also sends summary requests and progress reports as
 * JSON. Incoming text is parsed into a dictionary: its Message code picks the case and its Config
 * dictionary holds the payload. Anything else is logged and dropped.
 */
using System;
using System.Collections.Generic;

namespace Cymetec.V4
{
	
public class AchievementsManager
{
	public delegate void AchievementsListCallback(List<Achievement> achs);
	public delegate void AchievementCallback(Achievement ach);
	
	public event AchievementsListCallback	OnAchievementsSummaryUpdated;
	public event AchievementCallback OnAchievementCompleted;

	private static AchievementsManager _sharedMgr = null;
	
	private AchievementsManager ()
	{
		// install receivedMessageFromBridge as the callback for complete messages from the game engine
		Bridge.SharedImplementation().OnMessageReceived += ReceivedMessageFromBridge;
		
		ReceivedMessageFromBridge("");
	}

	/// <summary>
	/// The first call subscribes the handler to the bridge, so the bridge implementation must exist
	/// by then.
	/// </summary>
	public static AchievementsManager SharedManager()
	{
		if (_sharedMgr == null)
		{
			_sharedMgr = new AchievementsManager();
		}
		return _sharedMgr;
	}
	
	public void RequestSummary()
	{
		// Sends a bare {"Message": code} object built by string concatenation, with logging off.
		Bridge.SharedImplementation().SendScriptString("{\"Message\": " + ((Int32)BridgeMessage.CommandClientRequestAchievementSummary) + "}", false);
	}
	
	/// <summary>
	/// Sends Message together with a Results object holding GameId, Metric and Quantity.
	/// </summary>
	public void TrackProgress(string gameId,string metric,int quantity)
	{		
		Dictionary<string, object> gdict = new Dictionary<string, object>();
		gdict.Add("GameId",gameId);
		gdict.Add("Metric",metric);
		gdict.Add("Quantity",quantity);
		
		Dictionary<string, object> cdict = new Dictionary<string, object>();
		cdict.Add("Message", (Int32)BridgeMessage.CommandClientTrackAchievementProgress);
		cdict.Add("Results", gdict);
		
		Bridge.SharedImplementation().SendScriptString(JSON.stringify(cdict), false);
	}

	private void ReceivedMessageFromBridge(string s)
	{	
		Dictionary<string, object> dict = JSON.parse(s) as Dictionary<string, object>;
		
		if(dict == null)
		{
			UnityEngine.Debug.Log("AchievementsManager ReceivedMessageFromBridge: dictionary is null");
			return;
		}
		
		object message = null;
		if(!dict.TryGetValue("Message", out message))
		{
			UnityEngine.Debug.Log("AchievementsManager ReceivedMessageFromBridge: can't get message from dictionary");
			return;				
		}
		
		// handle the message we spcifically want
		BridgeMessage messageType = (BridgeMessage)((Int32)message);		
		
		// here are the messages
		Dictionary<string, object> paramDict = DictionaryValueFromDictionary(dict, "Config");
		// The Message value must be boxed as Int32, or the cast above throws. When Config is
		// missing, the summary case raises an empty list.
		switch(messageType)
		{
		case BridgeMessage.CommandUnityAchievementComplete:
		{
			// get core achievement
			Achievement ach = new Achievement(DictionaryValueFromDictionary(paramDict, "Achievement"));
			
			if(OnAchievementCompleted != null)
			{
				OnAchievementCompleted(ach);
			}
			break;
		}
		case BridgeMessage.CommandUnityAchievementSummary:
		{
			List<Achievement> achList = new List<Achievement>();
			// Achievements must be exactly a Dictionary<string,object>[]. Any other value gives
			// null, and the event still fires with an empty list.
			Dictionary<string,object>[] achievements = DictionariesArrayFromDictionary(paramDict, "Achievements");
			if(achievements != null)
			{
				foreach(Dictionary<string,object> ach in achievements)
				{
					Achievement achievement = new Achievement(ach);
					achList.Add(achievement);
				}
			}
			if(OnAchievementsSummaryUpdated != null)
			{
				OnAchievementsSummaryUpdated(achList);
			}
			break;
		}
		default:
			UnityEngine.Debug.Log("AchievementsManager ReceivedMessageFromBridge: not his message.");			
			break;
		}
	}
	
	/// <summary>
	/// Both helpers return null for a null dictionary, a missing key, or a value of another type.
	/// </summary>
	private Dictionary<string,object> DictionaryValueFromDictionary(Dictionary<string, object> dict, string key)
	{
		if(dict == null)
		{
			return null;
		}
		
		object value = null;
		if(dict.TryGetValue(key, out value))
		{
			return value as Dictionary<string,object>;
		}
		return null;
	}
	
	private Dictionary<string,object>[] DictionariesArrayFromDictionary(Dictionary<string, object> dict, string key)
	{
		if(dict == null)
		{
			return null;
		}
		
		object value = null;
		if(dict.TryGetValue(key, out value))
		{
			return value as Dictionary<string,object>[];
		}
		return null;
	}
}
}
