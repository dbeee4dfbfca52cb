/*
 * Builds the request messages: ping, auth from uuid, nickname, package id and version, game
 * status, find room, and room events or data requests given by name and data.
 */
namespace Dordevel.Network {
	public interface IMessageFactory {
		BaseRequestMessage CreatePingMessage();
		BaseRequestMessage CreateAuthMessage(string uuid, string nickname, string packageId, int version);
		BaseRequestMessage CreateGameStatusMessage();
		BaseRequestMessage CreateFindRoomMessage();
		BaseRequestMessage CreateRoomEventMessage(string name, string data);
		BaseRequestMessage CreateRoomGetDataMessage(string name, string data);
	}
}
