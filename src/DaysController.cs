using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The daily bonus row, one day per reward: each shows the part while it is not owned, else the
/// day's coins; days before the current one are marked taken, the current one today's.
/// </summary>
public class DaysController : MonoBehaviour
{
    [Serializable]
    public class Day
    {
        public Image icon;
        public Text label;
        public GameObject taken;
        public GameObject today;
    }

    public Day[] days;
    public Sprite coinsSprite;

    /// <summary>
    /// day counts from 1: SetDays(2, ...) marks the first day taken and the second today's.
    /// </summary>
    public void SetDays(int day, string[] items, int[] money)
    {
        for (int i = 0; i < days.Length; i++)
        {
            ShopItemDescription item = i < items.Length ? ShopItemsController.instance.GetItemById(items[i]) : null;
            if (item != null && !item.IsBuyed())
            {
                days[i].icon.sprite = item.GetCroppedSprite();
                days[i].label.text = LocalizeText.FirstLetterToUpper(Localizator.s(item.titleId));
            }
            else
            {
                days[i].icon.sprite = coinsSprite;
                days[i].label.text = "+" + money[Mathf.Min(i, money.Length - 1)];
            }

            days[i].taken.SetActive(i < day - 1);
            days[i].today.SetActive(i == day - 1);
        }
    }
}
