/*
 * Implements the bridge interface without any native calls. Outgoing script strings are only
 * logged when asked, and error strings are dropped. Strings given to PassString are always logged
 * and then handed straight to OnMessageReceived subscribers, while Unity's Update and pause
 * callbacks are forwarded to their events.
 */
using System;
using UnityEngine;

namespace Cymetec
{
	public class FakeImpl : MonoBehaviour, Bridge.IBridgeImpl
	{
		public event Bridge.SimpleCallback OnUpdate;
		public event Bridge.BoolCallback OnOnApplicationPause;
		public event Bridge.CompleteMessageCallback OnMessageReceived;

		void Update()
		{
			if (OnUpdate != null)
				OnUpdate();
		}

		void OnApplicationPause(bool arg)
		{
			if (OnOnApplicationPause != null)
				OnOnApplicationPause(arg);
		}

		private static void BridgeLog(String s)
		{
			Bridge.Util.Log("FakeImpl: " + s);
		}
		
		public void SendScriptString(String s, bool log)
		{
			if (log)
				BridgeLog("SendScriptString: sending " + s);
		}
		
		public void PassString(String s)
		{
			BridgeLog("PassString: string = " + s);
			if (OnMessageReceived != null)
				OnMessageReceived(s);
		}

		public void SendErrorString(String s) {}
	}
}
