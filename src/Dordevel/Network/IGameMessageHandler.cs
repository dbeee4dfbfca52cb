namespace Dordevel.Network {
	/// <summary>
	/// The game side of the connection; called on the main thread.
	/// </summary>
	public interface IGameMessageHandler {
		void OnConnected();
		void OnDisconnected();
		void OnBecomeOffline();
		void OnAuthComplete(bool isSuccess);
		void OnGameStatusUpdated(int playersCount);
		void OnConnectedToRoom(int players);
		void OnRoomClosing();
		void OnRoomUpdate(string data);
		void OnPlayerWaiting(string uuid, string nickname);
		void OnDataReceived(string name, string data);
	}
}
