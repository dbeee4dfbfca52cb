using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The catalog of plane parts, read once from the tab-separated resource Data/shop (columns:
/// titleId, type, priceType, priceValue, openAtLevel, health, speed, angSpeed, ammo, shootSpeed,
/// cabinId; lines whose type does not parse, like the header, are skipped). Cabins are NotSell
/// items that only bodies name.
/// </summary>
public class ShopItemsController
{
	private static ShopItemsController m_Instance;

	public static ShopItemsController instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new ShopItemsController();
			}
			return m_Instance;
		}
	}

	private List<ShopItemDescription> m_Items = new List<ShopItemDescription>();

	private ShopItemsController()
	{
		TextAsset txt = Resources.Load<TextAsset>("Data/shop");
		if (txt == null)
		{
			Debug.LogError("Data/shop not found");
			return;
		}

		foreach (string line in txt.text.Split('\n'))
		{
			string[] c = line.TrimEnd('\r').Split('\t');
			ShopItemDescription.PlanePartType type;
			if (c.Length < 11 || !Enum.TryParse(c[1], out type))
				continue;

			ShopItemDescription item = new ShopItemDescription() {
				titleId = c[0], type = type,
				priceType = (ShopItemDescription.PlanePartPriceType)Enum.Parse(typeof(ShopItemDescription.PlanePartPriceType), c[2]),
				priceValue = int.Parse(c[3]), openAtLevel = int.Parse(c[4]),
				health = Number(c[5]), speedCoeffitient = Number(c[6]), angSpeedCoeffitient = Number(c[7]),
				ammoCoeffitient = Number(c[8]), shootSpeedCoeffitient = Number(c[9]), cabinId = c[10]
			};
			item.LoadSprites();
			m_Items.Add(item);
		}
	}

	private static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	public ShopItemDescription GetItemById(string id)
	{
		return m_Items.FirstOrDefault(i => i.titleId == id);
	}

	/// <summary>
	/// The parts of that type that the shop lists (no NotSell items such as cabins).
	/// </summary>
	public ShopItemDescription[] GetItemsOfType(ShopItemDescription.PlanePartType type)
	{
		return GetAllItems(false).Where(i => i.type == type).ToArray();
	}

	public ShopItemDescription[] GetAllItems(bool includeNotSell)
	{
		return m_Items.Where(i => includeNotSell || i.priceType != ShopItemDescription.PlanePartPriceType.NotSell).ToArray();
	}
}
