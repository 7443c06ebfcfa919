/*
 * Connects Unity's frame loop to the local TCP server. Start launches the server, and each Update
 * passes at most one queued line to OnMessageReceived before raising OnUpdate. Outgoing script
 * strings are sent over TCP.
 */
using UnityEngine;

namespace Cymetec
{
public class TCPImpl : MonoBehaviour, Bridge.IBridgeImpl
{
    public event Bridge.SimpleCallback	OnUpdate;
    public event Bridge.BoolCallback	OnOnApplicationPause;
    public event Bridge.CompleteMessageCallback OnMessageReceived;

    void Start()
    {
        TCPServer.Start();
    }

    void Update()
    {
        // One message per frame, so a burst of lines waits in the queue and is handed out over the
        // following frames.
        string s = TCPServer.GetCachedMessage();

        if (s != null)
        {
            PassString(s);
        }

        if (OnUpdate != null)
        {
            OnUpdate();
        }
    }
	
    /// <summary>
    /// Unity calls this on pause and on resume, and the flag is passed on as given.
    /// </summary>
    private void OnApplicationPause(bool arg)
    {
        if (OnOnApplicationPause != null)
        {
            OnOnApplicationPause(arg);
        }
    }

    static void BridgeLog(string s)
    {
        Bridge.Util.Log("TCPBridge: " + s);
    }

    public void SendScriptString(string s, bool log)
    {
        if (log)
        {
            BridgeLog("SendScriptString: sending " + s);
        }

        // send over TCP
        TCPServer.SendOutboundMessage(s);
    }

    public void PassString(string s)
    {
        BridgeLog("PassString: string = " + s);

        if (OnMessageReceived != null)
        {
            OnMessageReceived(s);
        }
    }

    public void SendErrorString(string s)
    {
    }
}
}
