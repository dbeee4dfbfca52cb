/*
 * Lays out one reward card per gained level in a horizontal scroll area and reveals the cards one
 * after another. Show removes earlier cards, stops pending reveals and splits the viewport width
 * evenly among the levels. It then starts one coroutine per level, staggered by one second each.
 * Each coroutine clones the hidden template and fills it with a coin amount or a shop item icon.
 * After its delay it activates the card and plays the show animation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ResultLevelUpController : MonoBehaviour
{
	public GameObject itemTemplate;
	public Sprite coinsSprite;
	public ScrollRect m_Scroll;

	public Text Level;
	public Text Rank;

	private PlayerLevels.LevelInfo[] m_LevelsUpped;
	private float sizeX;

	public void Show(PlayerLevels.LevelInfo[] levels)
	{
		m_LevelsUpped = levels;

		itemTemplate.SetActive (false);

		StopAllCoroutines ();

		foreach (Transform item in m_Scroll.content.transform)
		{
			Destroy (item.gameObject);
		}


		// Each card gets an equal slice of the viewport; a 600-unit view with 3 levels gives sizeX
		// 200. The only caller passes a non-empty array, so Length is not zero here.
		sizeX = m_Scroll.GetComponent<RectTransform> ().rect.size.x / m_LevelsUpped.Length;

		RectTransform tr = m_Scroll.content.GetComponent<RectTransform>();
		tr.sizeDelta = new Vector2 (sizeX * m_LevelsUpped.Length, tr.sizeDelta.y);

		for (int i = 0; i < m_LevelsUpped.Length; i++) 
		{
			// Card i waits i seconds: the first appears at once, the second after one second.
			StartCoroutine(ShowItemForReward(m_LevelsUpped[i], i, i * 1f));
		}
	}

	private IEnumerator ShowItemForReward(PlayerLevels.LevelInfo levelInfo, int pos, float delay)
	{
		GameObject item = GameObject.Instantiate(itemTemplate);
		item.transform.SetParent(m_Scroll.content.transform);

		RectTransform rect = item.GetComponent<RectTransform>();
		rect.pivot = new Vector2(0.5f, 0.5f);
		rect.anchorMax = new Vector2(0.0f, 1.0f);
		rect.anchorMin = new Vector2(0.0f, 0.0f);
		rect.offsetMin = new Vector2(0,0);
		rect.offsetMax = new Vector2(0,0);
		
		// Centres card i slightly right of its slice's middle: with sizeX 200, card 1 centres at
		// 304 and is 192 wide, spanning 208 to 400 and leaving the gap on the left.
		rect.anchoredPosition = new Vector2(pos * sizeX + sizeX * 0.52f, 0);
		rect.sizeDelta = new Vector2 (sizeX * 0.96f, rect.sizeDelta.y);

		Text title = item.GetComponentInChildren<Text>();
		Image icon = item.transform.GetChild (0).GetComponent<Image>();

		// The shared Level and Rank labels are written by every card before its first yield, so
		// once Show returns they display the last level in the array.
		Level.text = levelInfo.level.ToString();
		Rank.text = Localizator.s(levelInfo.title).ToUpper();

		if (levelInfo.money > 0)
		{
			title.gameObject.SetActive(true);
			title.text = "+" + levelInfo.money;
			icon.sprite = coinsSprite;
		}
		else
		{
			title.gameObject.SetActive(false);

			ShopItemDescription shopItem = ShopItemsController.instance.GetItemById(levelInfo.item);
			if (shopItem != null)
			{
				icon.sprite = shopItem.GetCroppedSprite();
			}
			icon.GetComponent<RectTransform>().anchorMin = Vector2.zero;
		}

		yield return new WaitForSeconds(delay);

		// The template was deactivated in Show, so each clone stays hidden until its delay
		// elapses.
		item.SetActive (true);
		item.GetComponent<Animator> ().Play ("RewardLevelUp_Show");
	}
}
