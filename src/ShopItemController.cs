/*
 * Represents one row in the shop list and keeps its buttons and its lock and equipped badges in
 * step with the item's purchase state. Init may be called with nulls to refresh from the stored
 * item and list, which is how the list redraws every row after a purchase or equip. Buying spends
 * coins, completes the matching buy mission, then buys and equips the part before asking the list
 * to refresh. Tapping the row toggles a preview of the part on the player's plane. For items not
 * sold for coins, the tap also opens a popup with the unlock condition and stats.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemController : MonoBehaviour
{
	public Text title;
	public Text price;

	public Button buyButton;
	public Button equipButton;
	public Image icon;

	public GameObject equipped;
	public GameObject locked;

	private ShopItemDescription m_Item;
	private ShopListController m_List;

	private CanvasGroup _canvasGroup;
	private bool _selected;

	/// <summary>
	/// Null arguments keep the previously stored list and item, so a refresh only rebuilds the
	/// visuals.
	/// </summary>
	public void Init(ShopListController list = null, ShopItemDescription item = null)
	{
		if(list != null)
		{
			m_List = list;
		}

		if(item != null)
		{
			m_Item = item;
		}

		// Every Init resets the toggle state, so the next tap on this row previews again.
		HideSelection();

		if (m_Item != null)
		{
			icon.sprite = m_Item.GetCroppedSprite();
			title.text = LocalizeText.FirstLetterToUpper(Localizator.s(m_Item.titleId));
			price.text = m_Item.priceValue.ToString ();
			
			// All badges and the equip button start hidden, and the branches below turn on exactly
			// one of equipped, equip, buy or locked.
			locked.SetActive(false);
			equipped.SetActive(false);
			equipButton.gameObject.SetActive(false);
			
			if(m_Item.IsBuyed())
			{
				buyButton.gameObject.SetActive(false);
				if(m_Item.IsEquipped())
				{
					equipped.SetActive(true);
				}
				else
				{
					equipButton.gameObject.SetActive(true);
				}
			}
			else
			{
				if(m_Item.priceType == ShopItemDescription.PlanePartPriceType.Money)
				{
					buyButton.gameObject.SetActive(true);
				}
				else
				{
					buyButton.gameObject.SetActive(false);
					locked.SetActive(true);
				}
			}

			// Items that cannot be bought with coins appear locked and are dimmed to 65% opacity.
			GetComponent<CanvasGroup>().alpha = !locked.activeSelf ? 1 : 0.65f;
		}
	}

	public void Buy()
	{
		SoundManager.Play ("click", false, true);

		// Only coin-priced items can be bought here; for any other price type the tap just plays
		// the click.
		if (m_Item.priceType == ShopItemDescription.PlanePartPriceType.Money)
		{
			if (PlayerInfo.Get (PlayerInfo.Param.Coins) >= m_Item.priceValue)
			{
				Analytics.LogEvent ("shop_buy", new System.Collections.Generic.Dictionary<string, object> () {
					{"title", m_Item.titleId}
				});

				// Coins are deducted by adding the negative price.
				PlayerInfo.Add (PlayerInfo.Param.Coins, -m_Item.priceValue);

				switch (m_Item.type)
				{
				case ShopItemDescription.PlanePartType.Body:
					Missions.SetCompleted ("mission_buy_body");
					break;
				case ShopItemDescription.PlanePartType.Wings:
					Missions.SetCompleted ("mission_buy_wings");
					break;
				case ShopItemDescription.PlanePartType.Engine:
					Missions.SetCompleted ("mission_buy_engine");
					break;
				case ShopItemDescription.PlanePartType.EngineCover:
					Missions.SetCompleted ("mission_buy_engineCover");
					break;
				case ShopItemDescription.PlanePartType.Tail:
					Missions.SetCompleted ("mission_buy_tail");
					break;
				}

				// A purchase also equips the part, so after the refresh the row shows the equipped
				// badge.
				m_Item.Buy ();
				m_Item.Equip ();

				if (m_List != null)
				{
					m_List.UpdateItems ();
				}
			}
			else
			{
				NoMoneyWindow.Show();
			}
		}
	}

	public void Equip()
	{
		// Unbought items ignore the tap, without the click sound.
		if (m_Item.IsBuyed())
		{
			SoundManager.Play ("click", false, true);

			Analytics.LogEvent ("shop_equip", new System.Collections.Generic.Dictionary<string, object> () {
				{"title", m_Item.titleId}
			});

			m_Item.Equip();

			if (m_List != null)
			{
				m_List.UpdateItems ();
			}
		}
	}

	public void HideSelection()
	{
		_selected = false;
	}

	public void ShowPreview()
	{
		// The first tap previews this part and a second tap clears it. SetPreview resets selection
		// on every row, so _selected must be set after that call or it would be cleared again.
		if (!_selected)
		{
			m_List.SetPreview (m_Item);
			_selected = true;
		}
		else
		{
			m_List.SetPreview ();
		}

		SoundManager.Play ("click", false, true);

		// Only items that cannot be bought with coins get the detail popup.
		if (!m_Item.IsBuyed() && m_Item.priceType != ShopItemDescription.PlanePartPriceType.Money)
		{
			string buyText = string.Empty;

			// A positive openAtLevel selects the level-unlock message, otherwise the daily-unlock
			// one.
			if(m_Item.openAtLevel > 0)
			{
				buyText = string.Format(Localizator.s("will_open_at"), m_Item.openAtLevel);
			}
			else
			{
				buyText = Localizator.s("will_open_at_daily");
			}

			// Each stat line is appended only when its value is positive.
			if(m_Item.health > 0)
			{
				buyText += "\n" + Localizator.s("hp").ToUpper() + ": " + m_Item.health;
			}

			if(m_Item.speedCoeffitient > 0)
			{
				buyText += "\n" + LocalizeText.FirstLetterToUpper(Localizator.s("speed")) + ": x" + m_Item.speedCoeffitient;
			}

			if(m_Item.angSpeedCoeffitient > 0)
			{
				buyText += "\n" + LocalizeText.FirstLetterToUpper(Localizator.s("ang_speed")) + ": x" + m_Item.angSpeedCoeffitient;
			}

			if(m_Item.ammoCoeffitient > 0)
			{
				buyText += "\n" + LocalizeText.FirstLetterToUpper(Localizator.s("ammo")) + ": x" + m_Item.ammoCoeffitient;
			}

			if(m_Item.shootSpeedCoeffitient > 0)
			{
				buyText += "\n" + LocalizeText.FirstLetterToUpper(Localizator.s("shoot_speed")) + ": x" + m_Item.shootSpeedCoeffitient;
			}

			Dordevel.UI.PopupBuilder builder = Dordevel.UI.PopupBuilder.Create ().
				SetTitle (Localizator.s ("bonus_detail").ToUpper()).
				SetText (buyText).
				SetFirstButton (Localizator.s ("ok"), () => {Dordevel.UI.Popup.Hide(); });

			builder.SetCanBackgroundClose(true);

			Dordevel.UI.Popup.Show (builder);
		}
	}
}
