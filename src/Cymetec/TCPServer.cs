/*
 * Runs one loopback TCP listener on port 3000 on a background thread, which reads newline-ended
 * text lines and queues them for the main thread. Each outgoing message opens a fresh connection
 * to port 3001. Start and Stop manage a single static instance, and both sides lock the static
 * queue. When a client sends an empty line, closes, or a read fails, the thread closes everything,
 * stops the instance and starts a new one.
 */
using UnityEngine;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.IO;
using System;
using System.Collections.Generic;

// http://forum.unity3d.com/threads/source-code-simple-club-penguin-clone-with-unity3d-using-bluebit-game-engine.65358/
// coroutines cant be used outside of the main thread
// http://answers.unity3d.com/questions/480731/calling-a-coroutine-from-another-thread.html
// queues must be thread safe
// http://msdn.microsoft.com/en-us/library/system.collections.queue.synchronized.aspx

namespace Cymetec
{

public class TCPServer
{
    public const string LOCAL_IP = "127.0.0.1";
    public const int RECEIVE_PORT = 3000;
    public const int SEND_PORT = 3001;
	
    /// <summary>
    /// Null while stopped; ServerRunning, ServerStatus and GetCachedMessage all go by it.
    /// </summary>
    static TCPServer _sharedInstance = null;
	
    TcpListener _listener = null;
    Thread _thread = null;
    bool _running = false;
    // Kept across a restart, so lines read before the host closed the link are still taken.
    static Queue<string> _cachedMessages = new Queue<string>();
	
    public TCPServer()
    {
        if (_sharedInstance != null)
        {
            Debug.LogError("Trying to instantiate multiple TCPServers");
            return;
        }

        try
        {
            _running = true;
            _listener = new TcpListener(IPAddress.Parse(LOCAL_IP), RECEIVE_PORT);
            _thread = new Thread(new ThreadStart(ListenForClients));
            // A background thread: the listener does not keep the process alive once the game ends.
            _thread.IsBackground = true;
            
            _listener.Start();
            _thread.Start();
        }
        catch (Exception e)
        {
            Debug.LogError(string.Format("TCPServer: Failed to start listener {0}", e.Message));
            Stop();            
        }
    }
	
    void ListenForClients()
    {
        TcpClient client = null;
        NetworkStream stream = null;
        StreamReader reader = null;
        bool restart = false;

        try
        {
            while (_running)
            {
                // While there is no client yet, this polls for a pending connection every 25 ms
                // instead of blocking in AcceptTcpClient, so clearing _running ends the wait
                // within one sleep.
                if (!_listener.Pending() && client == null)
                {
                    Thread.Sleep(25);
                    continue;
                }

                // A new pending connection replaces the current client and reader, and from then
                // on lines are read only from the newest client.
                if (_listener.Pending())
                {
                    client = _listener.AcceptTcpClient();
                    stream = client.GetStream();
                    // One reader per client, so lines that arrive in the same read are all kept.
                    reader = new StreamReader(stream);
                }

                // ReadLine blocks until a full line, the end of the stream or an error, so while a
                // client is connected the loop rechecks _running only after each line.
                string msg = ReceiveMessage(reader);
                lock (_cachedMessages)
                {
                    // The closing empty line or null is queued too. To the caller, a dequeued null
                    // looks like an empty queue, while an empty string is passed on.
                    _cachedMessages.Enqueue(msg);
                }

                // An empty line, or the end of the stream (null) when the client has gone, ends the
                // loop and restarts the server.
                if (string.IsNullOrEmpty(msg))
                {
                    restart = true; // restart listener
                    break;
                }
            }
        }
        catch (ThreadAbortException)
        {
            Debug.LogError("ThreadAbortException");
        }
        finally
        {
            // cleanup
            if (stream != null)
            {
                stream.Close();
            }

            if (client != null)
            {
                client.Close();
            }

            // always stop our listener
            Stop();

            // restart the listener (in the case of graphics reset)
            if (restart)
            {
                // Start builds a new instance with its own listener and thread, and this thread
                // then ends.
                Start();
            }
        }
    }

    void StopListening()
    {
        try
        {
            // Clearing the flag ends the listen loop at its next check, and the thread is not
            // joined.
            _running = false;

            if (_listener != null)
            {
                _listener.Stop();
                _listener = null;                
            }

            _thread = null;
        }
        catch (Exception e)
        {
            Debug.LogError(string.Format("Exception in StopInternal: {0}", e.Message));
        }
    }
	
    /// <summary>
    /// Returns the oldest queued line, or null when no server is running or the queue is empty.
    /// </summary>
    public static string GetCachedMessage()
    {
        if (_sharedInstance == null)
        {
            return null;
        }
		
        Queue<string> queue = _cachedMessages;
        lock (queue)
        {
            if (queue.Count > 0)
            {
                return queue.Dequeue();
            }
        }
		
        return null;
    }

    public static bool ServerRunning()
    {
        return _sharedInstance != null;
    }	

    public static string ServerStatus()
    {
        return _sharedInstance == null ? "Stopped" : "Started";
    }
	
    public static void Start()
    {
        if (_sharedInstance != null)
        {
            return;
        }

        _sharedInstance = new TCPServer();
    }

    public static void Stop()
    {
        if (_sharedInstance == null)
        {
            return;
        }

        _sharedInstance.StopListening();
        _sharedInstance = null;
    }
	
    public static void SendOutboundMessage(string message)
    {
        TcpClient client = new TcpClient();
        IPEndPoint ipend = new IPEndPoint(IPAddress.Parse(LOCAL_IP), SEND_PORT);
		
        try
        {
            // A failed connect logs the error and drops the message. In the editor, before the
            // platform is ready, it is logged as plain info instead of an error.
            client.Connect(ipend);
        }
        catch (Exception e)
        {
            string s = string.Format("Exception in SendOutboundMessage: {0}", e.Message);
            if (Application.isEditor && !Bridge.PlatformIsReady())
            {
                Debug.Log(s);
            }
            else
            {
                Debug.LogError(s);
            }
            return;
        }

        NetworkStream stream = client.GetStream();
        // Each message uses its own connection, which is closed right after the write.
        SendMessage(stream, message);

        try
        {
            client.Close();
        }
        catch (Exception e)
        {
            Debug.LogError(string.Format("Exception in SendOutboundMessage: {0}", e.Message));
        }
    }

    static void TCPLog(string message)
    {
        Debug.Log("TCP-Unity " + message);
    }
	
    static void SendMessage(NetworkStream stream, string message)
    {
        try
        {
            // ASCII encoding turns any non-ASCII character into '?', and no newline or length
            // prefix is added to the bytes.
            ASCIIEncoding encoder = new ASCIIEncoding();
            byte[] toSend = encoder.GetBytes(message);
            stream.Write(toSend, 0, toSend.Length);
        }
        catch (Exception e)
        {
            Debug.LogError(string.Format("Exception in SendMessage: {0}", e.Message));
            return;
        }

        TCPLog("(SEND) " + message);
    }

    static string ReceiveMessage(StreamReader reader)
    {
        string outputString = null;

        // ReadLine strips the line ending and returns null at the end of the stream. An exception
        // is logged and also yields null, which the caller treats as a disconnect.
        try
        {
            // synchronous / blocking read
            outputString = reader.ReadLine(); // read until new line character
            TCPLog("(RECEIVE) " + outputString);
        }
        catch (Exception e)
        {
            Debug.LogError(string.Format("Exception in ReceiveMessage: {0}", e.Message));
        }

        return outputString;
    }
}

}
