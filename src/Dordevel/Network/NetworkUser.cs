/*
 * Immutable pair of user id and nickname. The network manager reads it to build the auth request
 * after connecting.
 */
using System;
using Dordevel;

namespace Dordevel.Network {

	public class NetworkUser : INetworkUser {

		private String mId;
		private String mNickname;

		public NetworkUser(String id, String nickname) {
			mId = id;
			mNickname = nickname;
		}

		public String GetId() {
			return mId;
		}

		public String GetNickname() {
			return mNickname;
		}

	}

}
