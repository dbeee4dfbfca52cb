/*
 * Builds the scrolling list of plane-part rows and passes row actions on to the owning shop
 * screen. Init clears old rows and counts the items for sale. It sizes the content at 100 units
 * per row and stacks one row per sale item from the top down. UpdateItems and SetPreview find the
 * rows afresh with GetComponentsInChildren. UpdateItems refreshes each row from its stored item,
 * and SetPreview clears every row's selection before showing a part on the player's plane.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopListController : MonoBehaviour
{
	private ScrollRect m_ScrollRect;
	private ShopScreenController m_Screen;
	private ShopItemController[] views;


	public void Init(ShopItemDescription[] items, ShopScreenController screen)
	{
		m_Screen = screen;

		m_ScrollRect = GetComponentInChildren<ScrollRect>();

		foreach (Transform item in m_ScrollRect.content.transform)
		{
			Destroy (item.gameObject);
		}

		float itemHeight = 100;

		int itemsCount = 0;

		// The first pass only counts sale items, so the content height is known before any row is
		// placed.
		foreach (ShopItemDescription item in items)
		{
			if(item.priceType == ShopItemDescription.PlanePartPriceType.NotSell)
				continue;

			itemsCount ++;
		}


		m_ScrollRect.content.sizeDelta = new Vector2(m_ScrollRect.content.sizeDelta.x, itemHeight * itemsCount);

		int index = 0;

		foreach (ShopItemDescription item in items)
		{
			if(item.priceType == ShopItemDescription.PlanePartPriceType.NotSell)
				continue;

			GameObject itemObject = GameObject.Instantiate(Resources.Load("UI/ShopItem")) as GameObject;
			itemObject.transform.SetParent(m_ScrollRect.content.transform);
			itemObject.GetComponent<RectTransform> ().localScale = Vector3.one;

			itemObject.GetComponent<RectTransform> ().pivot = Vector2.zero;
			itemObject.GetComponent<RectTransform> ().anchorMin = Vector2.zero;
			itemObject.GetComponent<RectTransform> ().anchorMax = new Vector2 (1, 0);
			// Rows are anchored to the content's bottom, so the first item sits highest: with 3
			// items, index 0 lands at y 200 and index 2 at y 0.
			itemObject.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, (itemsCount - index - 1) * itemHeight);
			itemObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, itemHeight);

			itemObject.GetComponent<ShopItemController>().Init(this, item);

			index ++;
		}
	}

	public void UpdateItems()
	{
		// Each row rebuilds from its stored item, then the screen's preview is cleared.
		views = GetComponentsInChildren<ShopItemController>();

		for (int i = 0; i < views.Length ; i++) 
		{
			views[i].Init(null, null);
		}

		m_Screen.RefreshPreview(null);
	}

	public void SetPreview(ShopItemDescription item = null)
	{
		views = GetComponentsInChildren<ShopItemController>();

		for (int i = 0; i < views.Length ; i++) 
		{
			views[i].HideSelection();
		}

		if (item != null)
		{
			// The chosen part is set by titleId on the plane from PlayerInfo.GetPlane, and that
			// plane is passed to the screen for display.
			PlaneBuilder current = PlayerInfo.GetPlane();

			switch (item.type) 
			{
			case ShopItemDescription.PlanePartType.Body:
				current.SetBody (item.titleId);
				break;
				
			case ShopItemDescription.PlanePartType.Engine:
				current.SetEngine (item.titleId);
				break;
				
			case ShopItemDescription.PlanePartType.EngineCover:
				current.SetEngineCover (item.titleId);
				break;
				
			case ShopItemDescription.PlanePartType.Tail:
				current.SetTail (item.titleId);
				break;
				
			case ShopItemDescription.PlanePartType.Wings:
				current.SetWings (item.titleId);
				break;
			}

			m_Screen.RefreshPreview (current);
		}
		else
		{
			m_Screen.RefreshPreview (null);
		}
	}
}
