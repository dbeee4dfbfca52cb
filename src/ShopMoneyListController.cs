/*
 * Fills the coin-offer scroll list with one row per purchase option and refreshes the rows on
 * request. Init clears the previous rows, sets the content height to 100 units per offer and
 * parents a new row for each offer. Unlike the plane-part list, it does not set row anchors or
 * positions.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopMoneyListController : MonoBehaviour
{
	private ScrollRect m_ScrollRect;
	private ShopMoneyScreenController m_Screen;
	private ShopMoneyItemController[] views;

	public void Init(Purchases.Purchase[] items, ShopMoneyScreenController screen)
	{
		m_Screen = screen;

		m_ScrollRect = GetComponentInChildren<ScrollRect>();

		foreach (Transform item in m_ScrollRect.content.transform)
		{
			Destroy (item.gameObject);
		}

		float itemHeight = 100;

		// With 4 offers the content becomes 400 units tall.
		m_ScrollRect.content.sizeDelta = new Vector2(m_ScrollRect.content.sizeDelta.x, itemHeight * items.Length);

		for (int i = 0; i < items.Length; i++) 
		{
			Purchases.Purchase item = items[i];
			GameObject itemObject = GameObject.Instantiate(Resources.Load("UI/ShopMoneyItem")) as GameObject;
			itemObject.transform.SetParent(m_ScrollRect.content.transform);
			itemObject.GetComponent<RectTransform> ().localScale = Vector3.one;

			itemObject.GetComponent<ShopMoneyItemController>().Init(this, item);
		}
	}

	public void UpdateItems()
	{
		views = GetComponentsInChildren<ShopMoneyItemController>();
		
		for (int i = 0; i < views.Length ; i++) 
		{
			views[i].Init(null, null);
		}
	}
}
