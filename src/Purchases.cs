using UnityEngine;

/// <summary>
/// The coin shop's offers: coin packs sold through the store (Purchaser) and one for watching a
/// video. A title is the offer's translation key, its store product id and, for the video, its ad
/// placement.
/// </summary>
public static class Purchases
{
	public class Purchase
	{
		public string title;
		public string desc;
		public string priceStr;
		public bool forVideo;
		public bool consumable = true;
		public string appstore_id;
		public string gplay_id;

		private int m_Coins;

		public Purchase(string title, int coins, string priceStr, bool forVideo = false)
		{
			this.title = title;
			this.appstore_id = title;
			this.gplay_id = title;
			this.priceStr = priceStr;
			this.forVideo = forVideo;
			m_Coins = coins;
			desc = "+" + coins;
		}

		public void Success()
		{
			Debug.Log("Purchase success: " + title + ", +" + m_Coins + " coins");
			PlayerInfo.Add(PlayerInfo.Param.Coins, m_Coins);
		}

		public void Fail()
		{
			Debug.Log("Purchase failed: " + title);
		}

		public void FailInit()
		{
			Debug.Log("Store not available for " + title);
		}

		public void SetPrice(string text)
		{
			// The store may know no price for an offer; the shown one stays then.
			if (!string.IsNullOrEmpty(text)) priceStr = text;
		}
	}

	public static Purchase[] list = new Purchase[] {
		new Purchase("coins_pack_1", 1000, "$0.99"),
		new Purchase("coins_pack_2", 6000, "$4.99"),
		new Purchase("coins_pack_3", 15000, "$9.99"),
		new Purchase("coins_video", 200, string.Empty, true)
	};
}
