/*
 * Keeps one TCP connection to a configured host alive on a background thread. Connect stores its
 * arguments and starts ConnectCycle. That loop reconnects while fewer than ten socket failures
 * have occurred and pings every half second while connected. It drops the link when OnPingReceived
 * has not refreshed the ping time for ten seconds. The flags are volatile and the ping time goes
 * through Interlocked because both are shared with callers on other threads. Close only clears the
 * working flag; the loop then shuts the socket and raises OnDisconnected.
 */
using System.IO;
using System.Threading;
using System.Net.Sockets;
using System;

namespace Dordevel.Network {
	public class Connector : IConnector, IPingReceiver
	{
		/// <summary>
		/// Failed socket connects allowed before the cycle stops; a successful connect does not
		/// reset the count.
		/// </summary>
		private const int ATTEMPTS_COUNT = 10;
		private const long PING_TIMEOUT = 10000; //ms

		private volatile bool 			mIsWorking;
		private INetworkConfig			mNetworkConfig;
		private IMessageSender 			mMessageSender;
		private IConnectionHandler		mConnectionHandler;
		/// <summary>
		/// Game time in ms of the last ping or successful connect; being a long, it is accessed
		/// through Interlocked so cross-thread reads stay whole.
		/// </summary>
		private long					mLastPingTime;
		private int 					mAttemptsCount;
		private volatile bool			mIsConnected;

		private Thread		mConnectCycleThread;
		private TcpClient 	mTCPclient;

		public void Connect( INetworkConfig networkConfig, IMessageSender messageSender, 
			IConnectionHandler connectionHandler )
		{
			mNetworkConfig = networkConfig;
			mMessageSender = messageSender;
			mConnectionHandler = connectionHandler;
			mIsConnected = false;
			mAttemptsCount = 0;
			mLastPingTime = 0;
			mConnectCycleThread = new Thread( new ThreadStart(ConnectCycle) );
			mConnectCycleThread.Start();
		}

		private void ConnectCycle()
		{	
			mIsWorking = true;
			while( mIsWorking )
			{
				if( !IsConnected() && mAttemptsCount < ATTEMPTS_COUNT )
				{
					Connect();
				}
				else if( IsConnected() && Interlocked.Read( ref mLastPingTime ) < Utils.GameTimeMillis() - PING_TIMEOUT )
				{
					Logger.Write( "Ping Timeout, disconnect after: " + 
						( ( Utils.GameTimeMillis() - Interlocked.Read( ref mLastPingTime ) ) / 1000f )+ "s" );
					mIsConnected = false;
					if( mConnectionHandler != null )
					{
						mConnectionHandler.OnDisconnected();
					}
				}
				else if( mAttemptsCount >= ATTEMPTS_COUNT )
				{
					//in offline mode
					mIsWorking = false;
					if( mConnectionHandler != null )
					{
						mConnectionHandler.OnBecomeOffline();
					}
				}
				else
				{
					mMessageSender.SendMessage( mMessageSender.GetMessageFactory().CreatePingMessage() );
					Thread.Sleep(500);
				}
			}

			// Reached after Close or after going offline; offline mode therefore raises
			// OnDisconnected as well as OnBecomeOffline.
			if( mTCPclient != null && mTCPclient.Client.Connected )
			{
				mTCPclient.Client.Shutdown( SocketShutdown.Both );
				mTCPclient.Client.Close();
				mTCPclient.Close();
			}
			if( mConnectionHandler != null )
			{
				mConnectionHandler.OnDisconnected();
			}
		}

		public bool IsConnected()
		{
			return mIsConnected;
		}

		public bool WillTryToConnect()
		{
			return mAttemptsCount < ATTEMPTS_COUNT;
		}

		public void Close()
		{	
			mIsWorking = false;
		}

		private void Connect()
		{

			// A socket still connected is shut down, and any other one closed, before a new client
			// replaces it.
			if( mTCPclient != null && mTCPclient.Client.Connected )
			{
				mTCPclient.Client.Shutdown( SocketShutdown.Both );
				mTCPclient.Client.Close();
				mTCPclient.Close();
			}
			else if( mTCPclient != null )
			{
				mTCPclient.Close();
			}

			mTCPclient = new TcpClient( );

			try
			{
				Logger.Write( "Trying (" + mAttemptsCount + ") connect to " + mNetworkConfig.GetHost() );

				// Blocking connect. On success the ping clock is seeded with the current time, so
				// the timeout counts from the connect and not from zero.
				mTCPclient.Connect( mNetworkConfig.GetHost(), mNetworkConfig.GetPort() );
				mIsConnected = true;
				Interlocked.Exchange( ref mLastPingTime, Utils.GameTimeMillis() );
				if( mConnectionHandler != null )
				{
					mConnectionHandler.OnConnected();
				}
				
				Logger.Write("Socket connected to " + mTCPclient.Client.RemoteEndPoint );
			}
			catch (ArgumentNullException e)
			{	
				Logger.Write("ArgumentNullException : " + e );
			}
			catch (SocketException e)
			{	
				Logger.Write("SocketException : " + e );
				// Only socket failures count toward the limit, each followed by a half-second
				// pause.
				mAttemptsCount++;
				Thread.Sleep(500);
			}
			catch( Exception e )
			{
				Logger.Write("Unexpected exception : "+ e );
			}
		}

		public void OnPingReceived()
		{
			Interlocked.Exchange( ref mLastPingTime, Utils.GameTimeMillis() );
		}

		/// <summary>
		/// Returns the current client's stream; a reconnect replaces the client, so a stream taken
		/// earlier belongs to the old socket.
		/// </summary>
		public Stream GetStream()
		{
			return mTCPclient.GetStream();
		}

	}
}
