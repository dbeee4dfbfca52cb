using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Dordevel.Network;
using ProtoBuf;
using UnityEngine;
using Xunit;

public class OnlineTests : GameTest
{
	/// <summary>
	/// Stands in for the message handler, ping receiver and game controller at once, turning each
	/// callback into one log line. That lets the whole dispatch order be compared as a list of
	/// strings. Connect and FindRoom are left empty.
	/// </summary>
	class Recorder : IGameMessageHandler, IPingReceiver, IGameController
	{
		public readonly List<string> Log = new List<string>();
		public void OnConnected() => Log.Add("connected");
		public void OnDisconnected() => Log.Add("disconnected");
		public void OnBecomeOffline() => Log.Add("offline");
		public void OnAuthComplete(bool isSuccess) => Log.Add("auth " + isSuccess);
		public void OnGameStatusUpdated(int playersCount) => Log.Add("status " + playersCount);
		public void OnConnectedToRoom(int players) => Log.Add("room " + players);
		public void OnRoomClosing() => Log.Add("closing");
		public void OnRoomUpdate(string data) => Log.Add("update " + data);
		public void OnPlayerWaiting(string uuid, string nickname) => Log.Add("waiting " + uuid + " " + nickname);
		public void OnDataReceived(string name, string data) => Log.Add("data " + name + " " + data);
		public void OnPingReceived() => Log.Add("pong");
		public void Connect(INetworkConfig n, INetworkUser u, IGameConfig g, IGameMessageHandler h) { }
		public void FindRoom() { }
		public void Close() => Log.Add("close");
	}

	/// <summary>
	/// Names each layer by following GetWrappedMessage and stops when a message returns null or
	/// itself. For a ping request the chain runs from BaseRequestMessage through the login layer to
	/// PingRequestMessage; the test trims this to "Login Ping".
	/// </summary>
	static string Kind(IMessage m)
	{
		IMessage inner = m.GetWrappedMessage();
		return m.GetType().Name + (inner != null && inner != m ? " " + Kind(inner) : "");
	}

	/// <summary>
	/// Builds a base response with only roomMessage set. At dispatch its type field selects the
	/// room processor.
	/// </summary>
	static BaseResponseMessage Room(RoomResponseMessage room)
	{
		return new BaseResponseMessage { roomMessage = room };
	}

	/// <summary>Starts a server stand-in with rounds of that length, points the game at it and starts the game; stops both after.</summary>
	void PlayAgainstServer(int roundSeconds, Action<GameServer> play)
	{
		// The first argument is 0 here, and the port actually used is read back from server.Port.
		var server = new GameServer(0, roundSeconds);
		server.Start();
		try
		{
			// Must be set before Start, because the game is started afterwards and connects to
			// this address. Clearing it in finally stops later tests from reaching a stopped
			// server.
			Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + server.Port);
			Start(paced: true);
			play(server);
		}
		finally
		{
			server.Stop();
			Environment.SetEnvironmentVariable("GAME_SERVER", null);
		}
	}

	/// <summary>A round against the server stand-in: connect, scoreboard, round end, the win paid.</summary>
	[Fact]
	public void OnlineRoundAgainstTheServerEndsInAWin()
	{
		// A 6-second round, so the "wait 8" below outlasts it and the win window appears.
		PlayAgainstServer(6, server =>
		{
			string nick = Shown(Run("screen"), "MenuScreen/nickname");
			string log = Run("tap MenuScreenController.ButtonPlayOnline", "wait 3");
			Assert.Contains("OnAuthComplete: True", log);
			Assert.Contains("OnConnectedToRoom", log);
			string game = Run("screen");
			Assert.Contains("screen: GameScreenController", game);
			Assert.Equal("1. " + nick, Shown(game, "MatchStat/list/item(Clone)/name"));
			// After 3 of the round's 6 seconds, the timer must show between 1 and 5 seconds left.
			Assert.Matches("00:0[1-5]", Shown(game, "GameScreen/timer"));
			string win = Run("wait 8", "screen");
			Assert.Contains("screen: GameScreenController", win);
			Assert.Equal("1/1", Shown(win, "winWindow/games"));
			string end = Run("tap WinWindowController.ButtonNext", "wait 1", "screen");
			// The score of 5 reported to the rating leaderboard is the same 5 the menu later shows
			// as ratingResult.
			Assert.Contains("score 5 reported to LEADERBOARD_RATING_ID", end);
			Assert.Contains("screen: ResultsScreenController", end);
			Assert.Equal("YOU WON!", Shown(end, "ResultsScreen/TitleWon"));
			string menu = Run("tap ResultsScreenController.NextButton", "screen");
			Assert.Contains("screen: MenuScreenController", menu);
			Assert.Equal("5", Shown(menu, "roundResults/ratingResult"));
			Assert.Equal("1/1", Shown(menu, "roundResults/winsResult"));
			Assert.Equal("500", Shown(menu, "roundResults/coinsResult"));
		});
	}

	/// <summary>The server goes away mid-round: a failed send does not end the game, and the ping timeout leads back to the menu.</summary>
	[Fact]
	public void ServerLostMidRoundGoesBackToTheMenu()
	{
		// A 60-second round, so the round cannot end by itself before the server is stopped.
		PlayAgainstServer(60, server =>
		{
			Assert.Contains("OnConnectedToRoom", Run("tap MenuScreenController.ButtonPlayOnline", "wait 3"));
			server.Stop();
			string log = "";
			// Polls in half-second steps, at most 60 of them (30 s), until analytics logs the menu
			// window. The failed send and the disconnect must both appear somewhere in that log.
			for (int i = 0; i < 60 && !log.Contains("window {type=MenuScreenController}"); i++) log += Run("wait 0.5");
			Assert.Contains("Send failed", log);
			Assert.Contains("OnDisconnected", log);
			Assert.Contains("screen: MenuScreenController", Run("screen"));
		});
	}

	/// <summary>No server: the panel reads connecting, then connection lost, then the menu.</summary>
	[Fact]
	public void UnreachableServerGoesBackToTheMenu()
	{
		// Binds a free loopback port, records it in GAME_SERVER, then stops the listener so that
		// nothing accepts on that address.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		listener.Stop();
		try
		{
			Start(paced: true);
			Assert.Equal("CONNECTING...", Shown(Run("tap MenuScreenController.ButtonPlayOnline", "screen"), "WaitPanel/MessageText"));
			// Waits at most 30 half-second steps for the game to report that it has gone offline.
			for (int i = 0; i < 30 && !Run("wait 0.5").Contains("OnBecomeOffline"); i++) { }
			Assert.Equal("CONNECTION LOST", Shown(Run("screen"), "WaitPanel/MessageText"));
			// The lost-connection panel stays up for a while before the menu returns, and then the
			// panel's text is gone.
			string menu = Run("wait 1.5", "screen");
			Assert.Contains("screen: MenuScreenController", menu);
			Assert.Null(Shown(menu, "WaitPanel/MessageText"));
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SERVER", null);
		}
	}

	/// <summary>Requests written as Sender writes them read back one by one as the server reads them.</summary>
	[Fact]
	public void RequestsSurviveTheLengthPrefixedEncoding()
	{
		var f = new MessageFactory();
		var stream = new MemoryStream();
		foreach (BaseRequestMessage m in new[] { f.CreateAuthMessage("u1", "Ace", "pkg", 3), f.CreatePingMessage(), f.CreateGameStatusMessage(),
			f.CreateFindRoomMessage(), f.CreateRoomEventMessage("direction", "{\"vX\":707}"), f.CreateRoomGetDataMessage("statistic", "{}") })
			Serializer.SerializeWithLengthPrefix(stream, m, PrefixStyle.Base128);
		stream.Position = 0;
		// Reads exactly six messages. Ending at stream.Length shows that each length prefix framed
		// its message exactly, leaving no stray bytes.
		var read = Enumerable.Range(0, 6).Select(_ => Serializer.DeserializeWithLengthPrefix<BaseRequestMessage>(stream, PrefixStyle.Base128)).ToArray();
		Assert.Equal(stream.Length, stream.Position);
		Assert.Equal(new[] { "Login Auth", "Login Ping", "Game GameStatus", "Game FindRoom", "Room RoomEvents", "Room RoomGetData" },
			read.Select(m => Kind(m).Replace("RequestMessage", "").Replace("Base ", "")));
		// Two unwraps reach the concrete message, past the base layer and the login layer.
		var auth = (AuthRequestMessage)read[0].GetWrappedMessage().GetWrappedMessage();
		Assert.Equal("u1 Ace pkg 3", auth.uuid + " " + auth.nickname + " " + auth.packageId + " " + auth.version);
		var ev = (RoomEventsRequestMessage)read[4].GetWrappedMessage().GetWrappedMessage();
		Assert.Equal("direction {\"vX\":707}", ev.name + " " + ev.data);
		Assert.Equal("statistic", ((RoomGetDataRequestMessage)read[5].GetWrappedMessage().GetWrappedMessage()).name);
	}

	/// <summary>Answers read from the wire reach, via their type's processor, the handler method of their kind.</summary>
	[Fact]
	public void AnswersAreDispatchedByType()
	{
		var r = new Recorder();
		// The Recorder fills all three roles of the login processor, so pongs, auth results and
		// controller calls all land in one log.
		var processors = new Dictionary<BaseResponseMessage.Type, IMessageProcessor> {
			{ BaseResponseMessage.Type.login, new LoginMessageProcessor(r, r, r) },
			{ BaseResponseMessage.Type.game, new GameMessageProcessor(r) },
			{ BaseResponseMessage.Type.room, new RoomMessageProcessor(r) } };
		var stream = new MemoryStream();
		var sent = new[] {
			new BaseResponseMessage { loginMessage = new LoginResponseMessage { pongMessage = new PongResponseMessage() } },
			new BaseResponseMessage { loginMessage = new LoginResponseMessage { authMessage = new AuthResponseMessage { status = "ok" } } },
			new BaseResponseMessage { gameMessage = new GameResponseMessage { gameStatusMessage = new GameStatusResponseMessage { players = 3 } } },
			Room(new RoomResponseMessage { roomConnectedResponseMessage = new RoomConnectedResponseMessage { players = 2 } }),
			Room(new RoomResponseMessage { playerWaitingResponseMessage = new PlayerWaitingResponseMessage { uuid = "u7", nickname = "Ace" } }),
			Room(new RoomResponseMessage { roomIsClosingResponseMessage = new RoomIsClosingResponseMessage() }),
			Room(new RoomResponseMessage { roomUpdateResponseMessage = new RoomUpdateResponseMessage { data = "{\"time\":5}" } }),
			Room(new RoomResponseMessage { roomDataResponse = new RoomDataResponseMessage { name = "statistic", data = "{}" } }) };
		foreach (BaseResponseMessage m in sent) Serializer.SerializeWithLengthPrefix(stream, m, PrefixStyle.Base128);
		stream.Position = 0;
		// One read per sent message. Each read consumes one length-prefixed message from the
		// shared stream.
		foreach (BaseResponseMessage _ in sent)
		{
			BaseResponseMessage m = Serializer.DeserializeWithLengthPrefix<BaseResponseMessage>(stream, PrefixStyle.Base128);
			// The processor gets the type-level message, one unwrap below the base, and picks the
			// handler method from which inner message is set.
			processors[m.type].ProcessMessage(m.GetWrappedMessage());
		}
		// Expects the log in the order the messages were sent, one line each. A status of "ok"
		// gives auth True.
		Assert.Equal(new[] { "pong", "auth True", "status 3", "room 2", "waiting u7 Ace", "closing", "update {\"time\":5}", "data statistic {}" }, r.Log);
	}

	/// <summary>An auth answer other than ok tells the game and closes the socket.</summary>
	[Fact]
	public void FailedAuthClosesTheConnection()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		try
		{
			var r = new Recorder();
			var manager = new GameObject("net").AddComponent<NetworkManager>();
			// A real NetworkManager connects to the listener, which plays the server's side of the
			// socket.
			manager.Connect(new NetworkConfig("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port), new NetworkUser("u1", "Ace"), new GameConfig("pkg", 1), r);
			// Waits up to 5 s for the manager's connection. Without it the test fails instead of
			// hanging.
			var accept = listener.AcceptTcpClientAsync();
			Assert.True(accept.Wait(5000));
			NetworkStream server = accept.Result.GetStream();
			// If the socket is never closed, Read throws IOException after 5 s, so the drain loop
			// below cannot block forever.
			server.ReadTimeout = 5000;
			// The manager is passed in as the game controller, so the "denied" status, which is
			// not "ok", both reports auth False and reaches the manager's Close.
			new LoginMessageProcessor(manager.GetConnector() as IPingReceiver, manager, r)
				.ProcessMessage(new LoginResponseMessage { authMessage = new AuthResponseMessage { status = "denied" } });
			Assert.Equal(new[] { "auth False" }, r.Log);
			var buffer = new byte[256];
			// Drains whatever the client sent, such as its auth request. Read returns 0 once the
			// client has closed its end of the connection.
			while (server.Read(buffer, 0, buffer.Length) > 0) { }
		}
		finally
		{
			listener.Stop();
		}
	}
}
