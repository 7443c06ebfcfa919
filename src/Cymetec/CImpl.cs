/*
 * Connects Unity to native code linked into the same binary. Outgoing strings go to two imported
 * native functions, while incoming strings arriving through PassString and Unity's per-frame
 * Update and pause callbacks are forwarded to subscribers of the three events. Logging reaches
 * Bridge.Util.Log only when a Bridge configuration exists and has logging enabled.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Cymetec
{
	public class CImpl : MonoBehaviour, Bridge.IBridgeImpl
	{
		/// <summary>
		/// "__Internal" makes Unity resolve the entry point from the app binary itself rather than
		/// a separate library.
		/// </summary>
		[DllImport ("__Internal", EntryPoint="_sendScriptString")]
		private static extern void _sendScriptString(string s);
		[DllImport ("__Internal", EntryPoint="_sendErrorString")]
		private static extern void _sendErrorString(string s);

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
			BridgeConfiguration configuration = Bridge.GetConfiguration();
			if (configuration == null)
				return;

			if (!configuration.EnableLogging)
				return;

			Bridge.Util.Log("ObjCBridge: " + s);
		}
        
		public void SendScriptString(String s, bool log)
		{
			if (log)
				BridgeLog("SendScriptString: sending " + s);
			
			_sendScriptString(s);
		}

		public void SendErrorString(String s)
		{
			_sendErrorString(s);
		}

		public void PassString(String s)
		{
			BridgeConfiguration configuration = Bridge.GetConfiguration();
			// This repeats BridgeLog's own check so that the log text is not concatenated when
			// logging is off.
			if (configuration != null && configuration.EnableLogging)
				BridgeLog("PassString: string = " + s);

			if (OnMessageReceived != null)
				OnMessageReceived(s);
		}
	}   
}
