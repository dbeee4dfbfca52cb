using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop screen showing plane parts of one category per tab. Appearing sets the coin counter and
/// opens tab 0. A tab click fills the list, resets the preview to the player's plane, sets the
/// localized title and enlarges the selected tab. RefreshPreview also takes a given plane, and it
/// updates preview and stats together.
/// </summary>
public class ShopScreenController : IScreenController {

	public static ShopItemDescription.PlanePartType type;

	PlaneBuilder m_PlaneBuilder;

	public Counter coins;
	public RectTransform[] tabs;
	public ShopListController shopList;
	public PlanePreviewController preview;
	public PlaneInfoController info;
	public Text Title;

	public override void OnAppears()
	{
		coins.ForceSetNumber(PlayerInfo.Get(PlayerInfo.Param.Coins));
		this.TabClick(0);
	}

	public void TabClick(int typeId)
	{
		if (typeId >= 0)
		{
			// The tab index is cast straight to PlanePartType; a negative index lists all items
			// instead.
			shopList.Init(ShopItemsController.instance.GetItemsOfType((ShopItemDescription.PlanePartType)typeId), this);
		}
		else
		{
			shopList.Init(ShopItemsController.instance.GetAllItems(false), this);
		}
		RefreshPreview(null);
		SoundManager.Play("click");
		string title = string.Empty;
		// Ids 0–4 map to title keys; any other id leaves the title empty.
		switch (typeId)
		{
			case 0: title = "bodies"; break;
			case 1: title = "tails"; break;
			case 2: title = "wings"; break;
			case 3: title = "engines"; break;
			case 4: title = "engineCovers"; break;
		}
		Title.text = Localizator.s(title).ToUpper();

		for (int i = 0; i < tabs.Length; i++)
		{
			// A negative id matches no tab, so every tab is reset.
			if (i == typeId)
			{
				tabs[i].localScale = new Vector3(1.1f, 1.1f, 1f);
				tabs[i].pivot = new Vector2(2f, 1f);
			} else
			{
				tabs[i].localScale = Vector3.one;
				tabs[i].pivot = Vector2.one;
			}
		}
	}

	public override void OnDissappears()
	{
		
	}

	public void RefreshPreview(PlaneBuilder plane = null)
	{
		// Null means show the player's current plane.
		if (plane == null)
		{
			m_PlaneBuilder = PlayerInfo.GetPlane();
		}
		else
		{
			m_PlaneBuilder = plane;
		}
		preview.RefreshPlane(m_PlaneBuilder);
		info.UpdateInfo(m_PlaneBuilder);
	}

	public void GoMoneyShop()
	{
		MenuController.instance.GoToScreen(typeof(ShopMoneyScreenController));
	}
}
