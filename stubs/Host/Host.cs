// Stand-in for the host mobile app, the other end of the bridge's TCP link in the editor: it sends
// each host message as one line to the game on 127.0.0.1:3000, and takes each message the game
// sends (one per connection) on 127.0.0.1:3001. It adjudicates nothing and answers nothing by
// itself: a purchase stays unpaid unless its caller sends an inventory update.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace HostStandIn
{
	public class Host : IDisposable
	{
		public const string Address = "127.0.0.1";
		public const int GamePort = 3000;
		public const int HostPort = 3001;

		private readonly TcpListener listener;
		private readonly Thread thread;
		private readonly List<string> received = new List<string>();
		private TcpClient connection;
		private volatile bool running = true;

		/// <summary>Raised on the listening thread for each message the game sends.</summary>
		public event Action<string> onMessage;

		public Host()
		{
			listener = new TcpListener(IPAddress.Parse(Address), HostPort);
			listener.Start();
			thread = new Thread(Listen);
			thread.IsBackground = true;
			thread.Start();
		}

		private void Listen()
		{
			while (running)
			{
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch (SocketException)
				{
					return;
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				using (client)
				{
					string message = new StreamReader(client.GetStream(), Encoding.ASCII).ReadToEnd();
					lock (received)
					{
						received.Add(message);
						Monitor.PulseAll(received);
					}
					if (onMessage != null)
					{
						onMessage(message);
					}
				}
			}
		}

		/// <summary>
		/// Sends one host message as a line, connecting to the game first if need be, or again if the
		/// game has closed the link (it restarts its listener after an empty line).
		/// </summary>
		public void Send(string message)
		{
			if (connection != null && connection.Client.Poll(0, SelectMode.SelectRead) && connection.Available == 0)
			{
				Disconnect();
			}
			if (connection == null)
			{
				connection = new TcpClient();
				connection.Connect(Address, GamePort);
			}
			byte[] line = Encoding.ASCII.GetBytes(message + "\n");
			connection.GetStream().Write(line, 0, line.Length);
		}

		/// <summary>Closes the link to the game, as a host that goes away.</summary>
		public void Disconnect()
		{
			if (connection != null)
			{
				connection.Close();
				connection = null;
			}
		}

		/// <summary>The messages the game has sent so far, oldest first.</summary>
		public List<string> Received()
		{
			lock (received)
			{
				return new List<string>(received);
			}
		}

		public void Clear()
		{
			lock (received)
			{
				received.Clear();
			}
		}

		/// <summary>Waits up to the given time for a message that matches; null if none came.</summary>
		public string WaitFor(Predicate<string> match, int milliseconds)
		{
			DateTime end = DateTime.UtcNow.AddMilliseconds(milliseconds);
			lock (received)
			{
				while (true)
				{
					string found = received.Find(match);
					TimeSpan left = end - DateTime.UtcNow;
					if (found != null || left <= TimeSpan.Zero)
					{
						return found;
					}
					Monitor.Wait(received, left);
				}
			}
		}

		public void Dispose()
		{
			running = false;
			Disconnect();
			listener.Stop();
		}
	}
}
