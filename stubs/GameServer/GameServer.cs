// Stand-in for the game's server: one plain room on loopback, speaking the project's own
// length-prefixed protobuf messages (BaseRequestMessage in, BaseResponseMessage out).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Text.Json;
using System.Threading;
using Dordevel.Network;
using ProtoBuf;

/// <summary>
/// Answers auth, ping, gameStatus and findRoom, runs the round like the offline emulator and sends
/// room updates about 20 times a second; a round ends when its time runs out.
/// </summary>
public class GameServer
{
	const float RotateSpeed = 2.0933f, LineSpeed = 3.5f, BulletSpeed = 15, BulletBaseDamage = 1, BaseShootDelay = 0.4f;
	const float DeathDelay = 3f, Step = 0.02f, MinX = -12.7f, MaxX = 12.7f, MinY = -4f, MaxY = 7f;
	static readonly Vector2 PlaneSize = new Vector2(0.3f, 0.7f);
	static readonly (Vector2 pos, Vector2 dir)[] Respawns = {
		(new Vector2(-9, -1), new Vector2(1, 0)), (new Vector2(-8, 2), new Vector2(1, 0)),
		(new Vector2(9, -1), new Vector2(-1, 0)), (new Vector2(8, 2), new Vector2(-1, 0))
	};

	class Client
	{
		public TcpClient Tcp;
		public Stream Stream;
		public string Id, Nick = "", Plane = "";
		public bool InRoom, Dead;
		public Vector2 Pos, Vel;
		public float Speed = LineSpeed, Hp, MaxHp = 1, DeadDelay;
		public int Team, Kill, Death, Hit;
	}

	class Bullet
	{
		public int Id, Team;
		public Vector2 Pos, Vel;
		public float Speed, Damage;
		public Client Owner;
	}

	readonly object m_Lock = new object();
	readonly List<Client> m_Clients = new List<Client>();
	readonly List<Bullet> m_Bullets = new List<Bullet>();
	readonly System.Random m_Random = new System.Random();
	readonly float m_RoundSeconds;
	TcpListener m_Listener;
	volatile bool m_Running;
	bool m_RoundOn;
	float m_Time;
	int m_BulletId, m_NextTeam;

	public int Port { get; private set; }

	public GameServer(int port, float roundSeconds)
	{
		Port = port;
		m_RoundSeconds = roundSeconds;
	}

	public void Start()
	{
		m_Listener = new TcpListener(IPAddress.Loopback, Port);
		m_Listener.Start();
		Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
		m_Running = true;
		new Thread(AcceptLoop) { IsBackground = true }.Start();
		new Thread(GameLoop) { IsBackground = true }.Start();
	}

	public void Stop()
	{
		m_Running = false;
		m_Listener.Stop();
		lock (m_Lock)
		{
			foreach (Client c in m_Clients.ToArray()) Drop(c);
			m_RoundOn = false;
		}
	}

	void AcceptLoop()
	{
		while (m_Running)
		{
			TcpClient tcp;
			try { tcp = m_Listener.AcceptTcpClient(); }
			catch (Exception) { return; }
			tcp.NoDelay = true;
			tcp.SendTimeout = 2000;
			Client c = new Client { Tcp = tcp, Stream = tcp.GetStream() };
			lock (m_Lock) m_Clients.Add(c);
			new Thread(() => ReadLoop(c)) { IsBackground = true }.Start();
		}
	}

	void ReadLoop(Client c)
	{
		while (m_Running)
		{
			BaseRequestMessage message;
			try
			{
				message = Serializer.DeserializeWithLengthPrefix<BaseRequestMessage>(c.Stream, PrefixStyle.Base128);
			}
			catch (Exception) { break; }
			if (message == null) break;
			lock (m_Lock)
			{
				try { Handle(c, message); }
				catch (Exception e) { Console.WriteLine("GameServer: bad message: " + e.Message); }
			}
		}
		lock (m_Lock) Drop(c);
	}

	void Drop(Client c)
	{
		if (!m_Clients.Remove(c)) return;
		c.InRoom = false;
		c.Tcp.Close();
		if (c.Id != null) Console.WriteLine("GameServer: " + c.Nick + " left");
	}

	void Send(Client c, BaseResponseMessage message)
	{
		try { Serializer.SerializeWithLengthPrefix(c.Stream, message, PrefixStyle.Base128); }
		catch (Exception) { c.Tcp.Close(); }
	}

	static BaseResponseMessage Room(RoomResponseMessage room)
	{
		return new BaseResponseMessage { roomMessage = room };
	}

	void Handle(Client c, BaseRequestMessage message)
	{
		switch (message.GetWrappedMessage())
		{
			case LoginRequestMessage login when login.GetWrappedMessage() is AuthRequestMessage auth:
				c.Id = auth.uuid;
				c.Nick = auth.nickname ?? "";
				Console.WriteLine("GameServer: " + c.Nick + " signed in");
				Send(c, new BaseResponseMessage { loginMessage = new LoginResponseMessage { authMessage = new AuthResponseMessage { status = "ok" } } });
				break;
			case LoginRequestMessage _:
				Send(c, new BaseResponseMessage { loginMessage = new LoginResponseMessage { pongMessage = new PongResponseMessage() } });
				break;
			case GameRequestMessage game when game.GetWrappedMessage() is FindRoomRequestMessage:
				if (c.Id != null) Join(c);
				break;
			case GameRequestMessage _:
				Send(c, new BaseResponseMessage { gameMessage = new GameResponseMessage { gameStatusMessage = new GameStatusResponseMessage { players = m_Clients.Count(x => x.Id != null) } } });
				break;
			case RoomRequestMessage room when c.InRoom:
				if (room.GetWrappedMessage() is RoomEventsRequestMessage ev) OnEvent(c, ev.name, JsonDocument.Parse(ev.data).RootElement);
				else if (room.GetWrappedMessage() is RoomGetDataRequestMessage data) OnData(c, data.name, JsonDocument.Parse(data.data).RootElement);
				break;
		}
	}

	void Join(Client c)
	{
		if (!m_RoundOn)
		{
			m_RoundOn = true;
			m_Time = m_RoundSeconds;
			m_Bullets.Clear();
			Console.WriteLine("GameServer: round of " + m_RoundSeconds + " s starts");
		}
		c.InRoom = true;
		c.Team = m_NextTeam++;
		c.Kill = c.Death = c.Hit = 0;
		Respawn(c);
		Console.WriteLine("GameServer: " + c.Nick + " joins the room");
		Send(c, Room(new RoomResponseMessage { roomConnectedResponseMessage = new RoomConnectedResponseMessage { players = InRoom().Count() } }));
	}

	void Respawn(Client c)
	{
		var spawn = Respawns[m_Random.Next(Respawns.Length)];
		c.Pos = spawn.pos;
		c.Vel = spawn.dir;
		c.Hp = c.MaxHp;
		c.Dead = false;
	}

	IEnumerable<Client> InRoom()
	{
		return m_Clients.Where(x => x.InRoom);
	}

	static float Get(JsonElement json, string name, float scale = 1)
	{
		return json.TryGetProperty(name, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? (float)v.GetDouble() / scale : 0;
	}

	void OnEvent(Client c, string name, JsonElement json)
	{
		switch (name)
		{
			case "direction":
				c.Vel = new Vector2(Get(json, "vX", 1000), Get(json, "vY", 1000));
				break;
			case "bullet":
				if (c.Dead) break;
				m_Bullets.Add(new Bullet {
					Id = m_BulletId++, Team = c.Team, Owner = c,
					Pos = new Vector2(Get(json, "posX", 1000), Get(json, "posY", 1000)),
					Vel = new Vector2(Get(json, "vX", 1000), Get(json, "vY", 1000)),
					Damage = Get(json, "dm", 1000), Speed = Get(json, "s", 1000)
				});
				break;
		}
	}

	void OnData(Client c, string name, JsonElement json)
	{
		switch (name)
		{
			case "worldParams":
				SendData(c, name, Json(w => {
					w.WriteNumber("minX", MinX); w.WriteNumber("maxX", MaxX);
					w.WriteNumber("minY", MinY); w.WriteNumber("maxY", MaxY);
					w.WriteNumber("rSp", RotateSpeed); w.WriteNumber("lSp", LineSpeed);
					w.WriteNumber("bSp", BulletSpeed); w.WriteNumber("bDmg", BulletBaseDamage);
					w.WriteNumber("bDel", BaseShootDelay);
				}));
				break;
			case "statistic":
				SendData(c, name, Json(w => {
					foreach (Client p in InRoom())
					{
						w.WriteStartObject(p.Id);
						w.WriteNumber("kill", p.Kill); w.WriteNumber("dead", p.Death); w.WriteNumber("hit", p.Hit);
						w.WriteEndObject();
					}
				}));
				break;
			case "playerParams":
				float maxHp = Get(json, "maxHp"), speed = Get(json, "speed", 1000);
				if (json.TryGetProperty("plane", out JsonElement plane) && plane.ValueKind == JsonValueKind.String) c.Plane = plane.GetString();
				if (maxHp > 0)
				{
					if (!c.Dead && c.Hp >= c.MaxHp) c.Hp = maxHp;
					c.MaxHp = maxHp;
				}
				if (speed > 0) c.Speed = LineSpeed * speed;
				// Everyone in the room learns the sender's nickname and plane.
				string data = Json(w => {
					foreach (Client p in InRoom())
					{
						w.WriteStartObject(p.Id);
						w.WriteNumber("maxHp", p.MaxHp); w.WriteString("nick", p.Nick);
						w.WriteString("plane", p.Plane); w.WriteNumber("team", p.Team);
						w.WriteEndObject();
					}
				});
				foreach (Client p in InRoom().ToArray()) SendData(p, name, data);
				break;
		}
	}

	void SendData(Client c, string name, string data)
	{
		Send(c, Room(new RoomResponseMessage { roomDataResponse = new RoomDataResponseMessage { name = name, data = data } }));
	}

	static string Json(Action<Utf8JsonWriter> body)
	{
		MemoryStream ms = new MemoryStream();
		using (Utf8JsonWriter w = new Utf8JsonWriter(ms))
		{
			w.WriteStartObject();
			body(w);
			w.WriteEndObject();
		}
		return Encoding.UTF8.GetString(ms.ToArray());
	}

	void GameLoop()
	{
		DateTime last = DateTime.UtcNow;
		float pending = 0;
		while (m_Running)
		{
			Thread.Sleep(50);
			DateTime now = DateTime.UtcNow;
			pending += (float)(now - last).TotalSeconds;
			last = now;
			lock (m_Lock)
			{
				if (m_RoundOn && !InRoom().Any()) m_RoundOn = false;
				if (!m_RoundOn)
				{
					pending = 0;
					continue;
				}
				for (; pending >= Step && m_Time > 0; pending -= Step)
				{
					Simulate();
					m_Time -= Step;
				}
				string update = Json(WriteRoom);
				foreach (Client c in InRoom().ToArray())
					Send(c, Room(new RoomResponseMessage { roomUpdateResponseMessage = new RoomUpdateResponseMessage { data = update } }));
				if (m_Time <= 0)
				{
					// The update with time 0 ends the round on the clients; the next findRoom starts a new one.
					foreach (Client c in m_Clients) c.InRoom = false;
					m_RoundOn = false;
					Console.WriteLine("GameServer: round over");
				}
			}
		}
	}

	void WriteRoom(Utf8JsonWriter w)
	{
		w.WriteNumber("time", Math.Max(m_Time, 0));
		w.WriteStartObject("players");
		foreach (Client c in InRoom())
		{
			w.WriteStartObject(c.Id);
			w.WriteNumber("hp", c.Hp); w.WriteNumber("speed", c.Speed);
			w.WriteNumber("posX", c.Pos.X); w.WriteNumber("posY", c.Pos.Y);
			w.WriteNumber("vX", c.Vel.X); w.WriteNumber("vY", c.Vel.Y);
			w.WriteEndObject();
		}
		w.WriteEndObject();
		w.WriteStartArray("bullets");
		foreach (Bullet b in m_Bullets)
		{
			w.WriteStartObject();
			w.WriteNumber("id", b.Id); w.WriteNumber("speed", b.Speed);
			w.WriteNumber("posX", b.Pos.X); w.WriteNumber("posY", b.Pos.Y);
			w.WriteNumber("vX", b.Vel.X); w.WriteNumber("vY", b.Vel.Y);
			w.WriteEndObject();
		}
		w.WriteEndArray();
	}

	/// <summary>
	/// One physics step of the offline emulator: planes fly and bounce, the dead fall and come back,
	/// bullets fly and hit.
	/// </summary>
	void Simulate()
	{
		foreach (Client p in InRoom())
		{
			p.Pos += p.Vel * p.Speed * Step;
			if (p.Hp > 0)
			{
				if (p.Pos.X > MaxX) { p.Pos.X = MaxX - (p.Pos.X - MaxX); p.Vel.X = -p.Vel.X; }
				else if (p.Pos.X < MinX) { p.Pos.X = MinX - (p.Pos.X - MinX); p.Vel.X = -p.Vel.X; }
				if (p.Pos.Y > MaxY || p.Pos.Y < MinY)
				{
					p.Pos.Y = Math.Clamp(p.Pos.Y, MinY, MaxY);
					p.Vel = new Vector2(p.Vel.X < 0 ? -1 : 1, 0);
				}
			}
			else if ((p.DeadDelay -= Step) <= 0)
				Respawn(p);
		}
		m_Bullets.RemoveAll(b => !MoveBullet(b));
	}

	bool MoveBullet(Bullet b)
	{
		b.Pos += b.Vel * BulletSpeed * Step;
		if (b.Pos.X > MaxX + 1 || b.Pos.X < MinX - 1 || b.Pos.Y > MaxY + 1 || b.Pos.Y < MinY - 1) return false;
		foreach (Client p in InRoom())
		{
			if (p.Team == b.Team) continue;
			Vector2 d = b.Pos - p.Pos;
			if (d.LengthSquared() >= PlaneSize.LengthSquared()) continue;
			Vector2 n = new Vector2(d.X * p.Vel.X + d.Y * p.Vel.Y, d.X * p.Vel.Y - d.Y * p.Vel.X);
			if (Math.Abs(n.X) >= PlaneSize.X || Math.Abs(n.Y) >= PlaneSize.Y) continue;
			p.Hp -= b.Damage;
			b.Owner.Hit++;
			if (p.Hp <= 0)
			{
				p.Hp = 0;
				if (!p.Dead)
				{
					p.Dead = true;
					p.DeadDelay = DeathDelay;
					b.Owner.Kill++;
					p.Death++;
				}
			}
			return false;
		}
		return true;
	}
}

static class Program
{
	static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 9876;
		float round = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 120;
		GameServer server = new GameServer(port, round);
		server.Start();
		Console.WriteLine("GameServer: listening on 127.0.0.1:" + server.Port + ", rounds of " + round + " s");
		Thread.Sleep(Timeout.Infinite);
	}
}
