using System;
using UnityEngine;

namespace Cymetec
{
	// Android/Java implementation
	public class JavaImpl : MonoBehaviour, Bridge.IBridgeImpl
	{
		// constant strings to call into Java and to talk to Java.
		private const bool DEBUG_JNI = false;
		/// <summary>
		/// A chunk equal to this marker ends the current message and is never appended to it.
		/// </summary>
		private const string COMPLETION_TOKEN = "DONE";
		private const string BRIDGE_CLASS_NAME = "com/tornevik/bridge/JavaBridge";

		// private data strutures for messaging
		private int _sendScriptStringMethodId;
		private int _provokeCallFromJavaMethodId;
		private System.IntPtr _sharedBridgeInstanceId;
		private bool _initialized;
		private String _message;

		public event Bridge.SimpleCallback OnUpdate;
		public event Bridge.BoolCallback OnOnApplicationPause;
		public event Bridge.CompleteMessageCallback OnMessageReceived;

	    /// <summary>
	    /// Runs the JNI lookup once per instance and stores the shared bridge reference and method
	    /// id for later sends.
	    /// </summary>
	    public JavaImpl()
		{			
			BridgeLog("Start");
			
			if (_initialized)
				return;
			
			_message = String.Empty;
			
			// JNI calls need the current thread attached to the Java VM.
			JavaVM.AttachCurrentThread();
			
			// Obtain the id of the com.tornevik.bridge.JavaBridge class			
			System.IntPtr classId = JNI.FindClass(BRIDGE_CLASS_NAME);			
			JNILog("classId = " + classId);
			
			// The shared java bridge instance is obtained through the static getSharedBridge method
			int sharedInstanceMethodId = JNI.GetStaticMethodID(classId, "getSharedBridge", "()Lcom/tornevik/bridge/JavaBridge;");
			JNILog("sharedInstanceMethodId = " + sharedInstanceMethodId);
			System.IntPtr sharedInstanceObjectId = JNI.CallStaticObjectMethod(classId, sharedInstanceMethodId);
			JNILog("sharedInstanceId = " + sharedInstanceObjectId);
			
			// A global reference keeps the shared bridge object usable after this native frame
			// returns.
			_sharedBridgeInstanceId = JNI.NewGlobalRef(sharedInstanceObjectId);
			JNILog("bridgeInstanceId = " + _sharedBridgeInstanceId);
			
			// Retrieve the operative methods by their name (and signature)
			_sendScriptStringMethodId = JNI.GetMethodID(classId, "sendScriptString", "(Ljava/lang/String;)V");
			JNILog("sendScriptStringMethodId = " + _sendScriptStringMethodId);
			
			// Mark the bridge as initialized
			_initialized = true;
		}
		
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

		private void JNILog(String s)
		{
		}

		private static void BridgeLog(String s)
		{
			BridgeConfiguration configuration = Bridge.GetConfiguration();
			if (configuration == null)
				return;

			if (!configuration.EnableLogging)
				return;

			Bridge.Util.Log("JavaBridge: " + s);
		}
        
		public void SendScriptString(String s, bool log)
		{
			if (log)
				BridgeLog("SendScriptString: sending " + s);
			
			// Reattached here because sends may come from a thread other than the one that ran the
			// constructor.
			JavaVM.AttachCurrentThread();

			System.IntPtr stringId = JNI.NewStringUTF(s);
			JNI.CallVoidMethod(_sharedBridgeInstanceId, _sendScriptStringMethodId, stringId);
			// Released at once: on an attached thread local references last until it detaches.
			JNI.DeleteLocalRef(stringId);
		}
		
		/// <summary>
		/// Java sends replies in pieces; each piece is appended until the marker arrives. For
		/// example, "ab", "cd", "DONE" deliver "abcd".
		/// </summary>
		public void PassString(String s)
		{
			BridgeLog("PassString: partialString = " + s);
			
			if (s == COMPLETION_TOKEN)
			{
				BridgeLog("PassString: Completed Message = " + _message);
				
				// Cleared before delivery, so the next message starts empty even if a listener throws.
				String message = _message;
				_message = String.Empty;

				if (OnMessageReceived != null)
						OnMessageReceived(message);
			}
			else
			{
				_message += s;
				BridgeLog("PassString: received partial message = " + _message);
			}
		  
		}

		public void SendErrorString(String s) {}
	}
}
