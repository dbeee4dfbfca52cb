/*
 * Shows one coin offer and starts either a rewarded video or a store purchase for it. As with the
 * plane-part rows, Init with null arguments keeps the stored offer and list and only redraws the
 * labels and the visible button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopMoneyItemController : MonoBehaviour
{
	public Text title;
	public Text price;
	public Text coins;

	public Button buyButton;
	public Button videoButton;

	private Purchases.Purchase m_Item;
	private ShopMoneyListController m_List;

	public void Init(ShopMoneyListController list = null, Purchases.Purchase item = null)
	{
		if(list != null)
		{
			m_List = list;
		}

		if(item != null)
		{
			m_Item = item;
		}

		if (m_Item != null)
		{
			title.text = LocalizeText.FirstLetterToUpper(Localizator.s(m_Item.title));
			coins.text = m_Item.desc;

			// Exactly one of the video and buy buttons is shown, chosen by forVideo.
			if(m_Item.forVideo)
			{
				videoButton.gameObject.SetActive(true);
				buyButton.gameObject.SetActive(false);
			}
			else
			{
				buyButton.gameObject.SetActive(true);
				videoButton.gameObject.SetActive(false);
			}

			price.text = m_Item.priceStr;
		}
	}

	public void Buy()
	{
		if (m_Item.forVideo)
		{
			Analytics.LogEvent ("shop_video_offer", new System.Collections.Generic.Dictionary<string, object> () {
				{"item", m_Item.title}
			});

			// The video path credits the offer by calling its Success from the ad callback, while
			// the store path only hands the title to Purchaser.
			Dordevel.Advertisement.UnityAdvertisments.instance.PlayVideoAd (m_Item.title, item => m_Item.Success ());
		}
		else
		{
			Analytics.LogEvent ("shop_purchase_offer", new System.Collections.Generic.Dictionary<string, object> () {
				{"item", m_Item.title}
			});

			Purchaser.instance.BuyProductID(m_Item.title);
		}
	}
}
