using UnityEngine;

/// <summary>
/// One plane part of the catalog (Data/shop); bought and equipped state lives in PlayerPrefs and
/// in the player's plane (PlayerInfo.GetPlane / PlayerInfo.SetPlane).
/// </summary>
public class ShopItemDescription
{
	public enum PlanePartType { Body, Tail, Wings, Engine, EngineCover }
	public enum PlanePartPriceType { Money, Level, DailyBonus, NotSell }

	private const string PREFS_BUYED = "shop_buyed_";
	private const int DAMAGE_STAGES = 4;

	public string titleId;
	public PlanePartType type;
	public PlanePartPriceType priceType;
	public int priceValue;
	public int openAtLevel;
	public float health;
	public float speedCoeffitient;
	public float angSpeedCoeffitient;
	public float ammoCoeffitient;
	public float shootSpeedCoeffitient;
	public string cabinId = string.Empty;

	public Sprite[] sprites;
	public Sprite propellerWorking;
	public Sprite propellerStopped;
	private Sprite m_Cropped;

	/// <summary>
	/// Sprites are loaded by the part's name: "Parts/body_01", its damage stages "Parts/body_01_1"...,
	/// the icon "Parts/body_01_icon", an engine's propeller "Parts/engine_01_propeller_on/_off".
	/// </summary>
	public void LoadSprites()
	{
		sprites = new Sprite[DAMAGE_STAGES];
		for (int i = 0; i < DAMAGE_STAGES; i++)
		{
			sprites[i] = Resources.Load<Sprite>("Parts/" + titleId + (i > 0 ? "_" + i : ""));
		}
		m_Cropped = Resources.Load<Sprite>("Parts/" + titleId + "_icon");
		if (type == PlanePartType.Engine)
		{
			propellerWorking = Resources.Load<Sprite>("Parts/" + titleId + "_propeller_on");
			propellerStopped = Resources.Load<Sprite>("Parts/" + titleId + "_propeller_off");
		}
	}

	public Sprite GetMainSprite()
	{
		return sprites[0];
	}

	public Sprite GetCroppedSprite()
	{
		return m_Cropped;
	}

	/// <summary>
	/// Free parts (sold for 0 coins) are owned from the start.
	/// </summary>
	public bool IsBuyed()
	{
		bool free = priceType == PlanePartPriceType.Money && priceValue == 0;
		return PlayerPrefs.GetInt(PREFS_BUYED + titleId, free ? 1 : 0) == 1;
	}

	public void Buy()
	{
		PlayerPrefs.SetInt(PREFS_BUYED + titleId, 1);
	}

	public bool IsEquipped()
	{
		PlaneBuilder plane = PlayerInfo.GetPlane();
		switch (type)
		{
			case PlanePartType.Body: return plane.bodyId == titleId;
			case PlanePartType.Tail: return plane.tailId == titleId;
			case PlanePartType.Wings: return plane.wingsId == titleId;
			case PlanePartType.Engine: return plane.engineId == titleId;
			default: return plane.engineCoverId == titleId;
		}
	}

	public void Equip()
	{
		PlaneBuilder plane = PlayerInfo.GetPlane();
		switch (type)
		{
			case PlanePartType.Body: plane.SetBody(titleId); break;
			case PlanePartType.Tail: plane.SetTail(titleId); break;
			case PlanePartType.Wings: plane.SetWings(titleId); break;
			case PlanePartType.Engine: plane.SetEngine(titleId); break;
			case PlanePartType.EngineCover: plane.SetEngineCover(titleId); break;
		}
		PlayerInfo.SetPlane(plane);
	}
}
