/*
 * Drives an online match through a NetworkManager component and adapts it to GameController.
 * Connect builds a fresh NetworkManager with a new player GUID, and the server callbacks then move
 * the session along. A successful OnAuthComplete calls FindRoom after one second, and
 * OnConnectedToRoom arms a ten-second CheckGameStart. The first OnRoomUpdate wires
 * GameController's send and request delegates to this class and starts the game, while later room
 * updates and data replies are parsed from JSON and passed on. A disconnect, going offline, a
 * closing room or failed auth each shows a panel message and calls CloseSelf one second later,
 * which unwires the delegates and returns to game choice.
 */
using Dordevel.Network;
using UnityEngine;
using System;
using System.Collections;

public class OnlineController : MonoBehaviour, IGameMessageHandler {
	public GameController GameController;
	public WaitPanel WaitPanel;
	[SerializeField] string serverHost = "remote.game-server.example";
	[SerializeField] int serverPort = 9876;

	private IGameController _serverManager;
	private IMessageSender _messageSender;
	private bool _connected;
	private bool _roomConnected;
	/// <summary>
	/// Player count last reported by OnGameStatusUpdated; CheckPlayers reads it.
	/// </summary>
	private int _activePlayers;


	public void Connect() {
		// Stops a running retry coroutine so that only this single attempt is in flight.
		StopAllCoroutines();
		WaitPanel.Show("connecting", CloseSelf);
		_connected = false;
		TryConnect();
	}

	/// <summary>
	/// Retries every five seconds until OnAuthComplete sets _connected.
	/// </summary>
	IEnumerator ConnectCoroutine() {
		WaitPanel.Show("connecting", CloseSelf);
		_connected = false;
		while (!_connected) {
			TryConnect();
			yield return new WaitForSeconds(5);
		}
	}

	void TryConnect() {
		Debug.Log("OnlineController.Connect");
		// Any previous NetworkManager is closed and destroyed, so each attempt starts on a fresh
		// component.
		_serverManager = gameObject.GetComponent<NetworkManager>();
		if (_serverManager != null) {
			_serverManager.Close();
			Destroy(_serverManager as NetworkManager);
		}
		_serverManager = gameObject.AddComponent<NetworkManager>();
		_messageSender = _serverManager as IMessageSender;
		NetworkConfig config = new NetworkConfig(serverHost, serverPort);
		// A new GUID is made on every attempt, so the player ID changes on each reconnect.
		// OnRoomUpdate compares room keys against it to find the local plane.
		GameController.PlayerID = Guid.NewGuid().ToString();
		NetworkUser user = new NetworkUser(GameController.PlayerID, GameController.Nickname);
		GameConfig gameParams = new GameConfig("com.cytetix.paperplanes", 1);
		_serverManager.Connect(config, user, gameParams, this);
	}

	public void FindRoom() {
		_roomConnected = false;
		WaitPanel.Show("find_game", CloseSelf);
		TryFindRoom();
	}

	/// <summary>
	/// Runs ten seconds after joining a room. If no room update has started the game by then, the
	/// session is dropped.
	/// </summary>
	void CheckGameStart() {
		if (!GameController.GameOn) {
			WaitPanel.Show("disconnected", null);
			Invoke("CloseSelf", 1);
		}
	}

	void TryFindRoom() {
		_serverManager.FindRoom();
	}

	void CloseSelf() {
		Close(true);
	}

	public void Close(bool closeSelf = false) {
		// Cancelling invokes matters here: a queued CheckGameStart, CheckPlayers or CloseSelf
		// would otherwise still fire after closing.
		StopAllCoroutines();
		CancelInvoke();
		GameController.OnPlayerControlVelocityChange = null;
		GameController.OnPlayerShoot = null;
		GameController.GetRoomParamsDelegate = null;
		GameController.GetStatisticsDelegate = null;
		GameController.GetPlayerParamsDelegate = null;
		WaitPanel.Hide();
		if (_serverManager != null) {
			_serverManager.Close();
		}

		// Only closes started by this class's own CloseSelf return to game choice; a plain Close
		// leaves the screen flow to the caller.
		if (closeSelf) {
			GameController.GameChoose();
		}
	}


	public void OnConnected() {
		Debug.Log("OnConnercted");
		WaitPanel.Show("connect_done", null);
	}

	public void OnDisconnected() {
		Debug.Log("OnDisconnected");
		_connected = false;
		WaitPanel.Show("disconnected", null);
		Invoke("CloseSelf", 1);
	}

	public void OnBecomeOffline() {
		Debug.Log("OnBecomeOffline");
		_connected = false;
		WaitPanel.Show("disconnected", null);
		Invoke("CloseSelf", 1);
	}

	public void OnGameStatusUpdated(int playersCount) {
		_activePlayers = playersCount;
	}

	public void OnConnectedToRoom(int players) {
		Debug.Log("OnConnectedToRoom");
		WaitPanel.Show("game_finded", null);
		_roomConnected = true;
		Invoke("CheckGameStart", 10);
	}

	public void OnRoomUpdate(string data) {
		JSONObject json = new JSONObject(data);

		PlaneData[] planes = null;
		BulletData[] bullets = null;
		// time is read in every update, while players and bullets are optional. A missing section
		// leaves its array null, and null is passed on.
		float time = json.GetField("time").f;

		Debug.Log("RoomUpdate message");
		if (json.HasField("players")) {
			JSONObject players = json.GetField("players");
			planes = new PlaneData[players.Count];
			for (int i = 0; i < players.Count; i++) {
				// Plane IDs are the keys of the players object. The local plane is the one whose
				// key matches the GUID set in TryConnect.
				planes[i] = new PlaneData {
					ID = players.keys[i],
					Health = players[i].GetField("hp").f,
					Speed = players[i].GetField("speed").f,
					Position = new Vector2(players[i].GetField("posX").f, players[i].GetField("posY").f),
					Velocity = new Vector2(players[i].GetField("vX").f, players[i].GetField("vY").f),
					PlayerControl = players.keys[i] == GameController.PlayerID,
					IsBot = false
				};
			}
		}
		if (json.HasField("bullets")) {
			JSONObject bulletsJSON = json.GetField("bullets");
			bullets = new BulletData[bulletsJSON.Count];
			for (int i = 0; i < bulletsJSON.Count; i++) {
				bullets[i] = new BulletData {
					ID = (int) bulletsJSON[i].GetField("id").f,
					Speed = bulletsJSON[i].GetField("speed").f,
					Position = new Vector2(bulletsJSON[i].GetField("posX").f, bulletsJSON[i].GetField("posY").f),
					Velocity = new Vector2(bulletsJSON[i].GetField("vX").f, bulletsJSON[i].GetField("vY").f)
				};
			}
		}

		// The first update after joining starts the game. The delegates route GameController's
		// input and data requests to this class, and GameStart receives only planes and time.
		// CancelInvoke then drops the pending CheckGameStart timeout.
		if (!GameController.GameOn) {
			WaitPanel.Hide();
			GameController.OnPlayerControlVelocityChange = SendPlayerControlVelocity;
			GameController.OnPlayerShoot = SendPlayerShoot;
			GameController.GetRoomParamsDelegate = GetRoomParams;
			GameController.GetStatisticsDelegate = GetStatistics;
			GameController.GetPlayerParamsDelegate = GetPlayerParams;
			GameController.GameStart(planes, time);

			CancelInvoke();
			StopAllCoroutines();
		}
		else {
			GameController.RefreshData(planes, bullets, time);
		}
	}

	public void OnDataReceived(string name, string data) {
		JSONObject json = new JSONObject(data);
		// Replies are matched by name, and unknown names are ignored.
		switch (name) {
			case "worldParams":
				WorldParams worldParams = new WorldParams {
					MinX = json.GetField("minX").f,
					MaxX = json.GetField("maxX").f,
					MinY = json.GetField("minY").f,
					MaxY = json.GetField("maxY").f,
					RotateSpeed = json.GetField("rSp").f,
					LineSpeed = json.GetField("lSp").f,
					BulletSpeed = json.GetField("bSp").f,
					BulletBaseDamage = json.GetField("bDmg").f,
					BulletBaseShootDelay = json.GetField("bDel").f
				};
				GameController.GetRoomParams(worldParams);
				break;

			case "statistic":
				// Statistic and playerParams replies are objects keyed by player ID, with one
				// entry per player.
				Statistic[] statistics = new Statistic[json.Count];
				for(int i = 0; i < json.Count; i++) {
					statistics[i] = new Statistic();
					statistics[i].ID = json.keys[i];
					statistics[i].Kill = (int)json[i].GetField("kill").f;
					statistics[i].Death = (int)json[i].GetField("dead").f;
					statistics[i].Hit = (int)json[i].GetField("hit").f;
				}
				GameController.RefreshStat(statistics);
				Debug.Log("Statistic answer");
				break;

			case "playerParams":
				PlayerParams[] playerParamses = new PlayerParams[json.Count];
				for (int i = 0; i < json.Count; i++) {
					playerParamses[i] = new PlayerParams();
					playerParamses[i].ID = json.keys[i];
					playerParamses[i].MaxHP = json[i].GetField("maxHp").f;
					playerParamses[i].Name = json[i].GetField("nick").str;
					playerParamses[i].Plane = json[i].GetField("plane").str;
					playerParamses[i].TeamID = (int)json[i].GetField("team").f;
				}
				GameController.SetPlayerParams(playerParamses);
				break;
		}
	}

	public void OnRoomClosing() {
		WaitPanel.Show("disconnected", null);
		Invoke("CloseSelf", 1);
	}

	public void OnPlayerWaiting(string uuid, string nickname) {
		WaitPanel.Show("sync", CloseSelf);
		// Eleven seconds later, CheckPlayers ends the session unless more than one player is
		// active.
		Invoke("CheckPlayers", 11);
	}

	public void OnAuthComplete(bool isSuccess) {
		Debug.Log("OnAuthComplete: " + isSuccess);
		if (isSuccess) {
			_connected = true;
			WaitPanel.Show("connect_done", null);
			// FindRoom follows one second after authentication succeeds.
			Invoke("FindRoom", 1);
		}
		else {
			_connected = false;
			WaitPanel.Show("disconnected", null);
			Invoke("CloseSelf", 1);
		}
	}

	void CheckPlayers() {
		if (_activePlayers > 1) return;
		CloseSelf();
	}

	public void SendPlayerControlVelocity(Vector2 velocity) {
		JSONObject json = new JSONObject();
		// Values go out as integers scaled by 1000: a velocity of (0.7071, -0.7071) is sent as vX
		// 707 and vY -707.
		json.AddField("vX", Mathf.RoundToInt(velocity.x * 1000));
		json.AddField("vY", Mathf.RoundToInt(velocity.y * 1000));
		_messageSender.SendMessage(_messageSender.GetMessageFactory().CreateRoomEventMessage("direction", json.ToString()));
		Debug.Log("Message JSON: playerVelocity");
	}

	public void SendPlayerShoot(Vector2 position, Vector2 velocity, float damage, float speed) {
		JSONObject json = new JSONObject();
		json.AddField("posX", Mathf.RoundToInt(position.x * 1000));
		json.AddField("posY", Mathf.RoundToInt(position.y * 1000));
		json.AddField("vX", Mathf.RoundToInt(velocity.x * 1000));
		json.AddField("vY", Mathf.RoundToInt(velocity.y * 1000));
		// Damage and speed use the same ×1000 scaling, so a damage of 1 is sent as 1000.
		json.AddField("dm", Mathf.RoundToInt(damage * 1000));
		json.AddField("s", Mathf.RoundToInt(speed * 1000));
		_messageSender.SendMessage(_messageSender.GetMessageFactory().CreateRoomEventMessage("bullet", json.ToString()));
		Debug.Log("SendPlayerShoot");
	}

	/// <summary>
	/// Only sends the request; the reply arrives later through OnDataReceived under the same name.
	/// </summary>
	public void GetRoomParams() {
		JSONObject json = new JSONObject();
		_messageSender.SendMessage(_messageSender.GetMessageFactory().CreateRoomGetDataMessage("worldParams", json.ToString()));
		Debug.Log("GetRoomParams Call");
	}

	public void GetStatistics() {
		JSONObject json = new JSONObject();
		_messageSender.SendMessage(_messageSender.GetMessageFactory().CreateRoomGetDataMessage("statistic", json.ToString()));
		Debug.Log("GetStatistics Call");
	}

	public void GetPlayerParams(string plane, float maxHp, float speedKoef) {
		JSONObject json = new JSONObject();
		json.AddField("plane", plane);
		// maxHp is sent rounded to a whole number, while the speed coefficient is scaled by 1000,
		// so 1.25 becomes 1250.
		json.AddField("maxHp", Mathf.RoundToInt(maxHp));
		json.AddField("speed", Mathf.RoundToInt(speedKoef * 1000));
		_messageSender.SendMessage(_messageSender.GetMessageFactory().CreateRoomGetDataMessage("playerParams", json.ToString()));
		Debug.Log("SendPlayerParams: " + json.ToString());
	}

	/// <summary>
	/// Closes the network session together with this component.
	/// </summary>
	void OnDestroy() {
		StopAllCoroutines();

		if (_serverManager != null) {
			_serverManager.Close();
		}
	}

	void OnApplicationExit() {
		StopAllCoroutines();

		if (_serverManager != null) {
			_serverManager.Close();
		}
	}
}
