/*
 * The user's id and nickname, as handed to IGameController.Connect.
 */
namespace Dordevel.Network {
	public interface INetworkUser {
		string GetId();
		string GetNickname();
	}
}
