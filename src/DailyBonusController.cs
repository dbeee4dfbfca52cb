/*
 * Runs a daily reward streak kept in PlayerPrefs as two Unix-second timestamps, a first-day anchor
 * and the last pickup. It opens a window that shows either today's prize or a countdown to the
 * next one. Show asks GetCurrentBonusDay which case applies and fills the title, icon and day
 * strip to match. PickUp grants the item or coins for currentDay, rewrites both timestamps through
 * UpdateDays and hides the window. PickUp and UpdateDays read the currentDay that Show last
 * stored, so Show must run first.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusController : MonoBehaviour
{
    /// <summary>
    /// Static so other code can check whether the window is open without holding a reference; every
    /// show and hide done here updates it.
    /// </summary>
    public static bool Active = false;

    public const string PREFS_KEY = "dailyPrizeLast";
    public const string PREFS_KEY_FIRST = "dailyPrizeFirst";
    /// <summary>
    /// One day in seconds, 86400; every streak rule and the reminder delay are measured in it.
    /// </summary>
    public const int DAY_TIME = 24*60*60;

    public GameObject panel;
    public GameObject button;
    public GameObject closeButton;
    public DaysController days;
    public DailyBonusMessageController dailyBonusMessageController;
    public Text timer;

    /// <summary>
    /// Seconds left on the on-screen countdown, lowered by Update each frame while the timer label
    /// is active.
    /// </summary>
    private float timeToNext;

    /// <summary>
    /// Zero-based reward day found by the last Show; -1 means none is due, and PickUp indexes the
    /// reward arrays with it.
    /// </summary>
    private int currentDay = -1;

    /// <summary>
    /// Indexed by reward day; a day past the end of the item list pays the last coin amount, and an
    /// already owned item pays that day's coins instead.
    /// </summary>
    public int[] m_RewardMoney = new int[] { 500, 1200, 1400, 1600, 2000 };
    public string[] m_RewardItems = new string[] { "engineCover_08", "tail_08", "wings_08", "engine_08", "body_08" };

    public Sprite coinsSprite;
    public Image icon;
    public Text title;

    #region Unity methods

    void Start()
    {
        // On load the window appears only if a reward is due; otherwise it stays hidden.
        Show(false, true);
    }

    #endregion

    #region Handlers

    public void Show(bool forced = false, bool hideIfNoBonus = true)
    {
        currentDay = GetCurrentBonusDay();

        if (currentDay >= 0)
        {
            Debug.Log("Day return " + currentDay);

            // This branch passes currentDay + 1, while the countdown branch passes nextDay
            // unchanged.
            days.SetDays(currentDay + 1, m_RewardItems, m_RewardMoney);

            // Example: with five items, day 5 fails this check and the title shows the last
            // amount, +2000.
            if (currentDay < m_RewardItems.Length && currentDay >= 0)
            {
                ShopItemDescription item = ShopItemsController.instance.GetItemById(m_RewardItems[currentDay]);
                if (!item.IsBuyed())
                {
                    title.text = string.Format(Localizator.s("today_won"), Localizator.s(item.titleId));
                    icon.sprite = item.GetCroppedSprite();
                }
                else
                {
                    title.text = string.Format(Localizator.s("today_won"), "+" + m_RewardMoney[currentDay]);
                    icon.sprite = coinsSprite;
                }
            }
            else
            {
                title.text = string.Format(Localizator.s("today_won"), "+" + m_RewardMoney[m_RewardMoney.Length - 1]);
                icon.sprite = coinsSprite;
            }

            // Replaces any pending reminders with one set DAY_TIME from now.
            LocalNotification.CancelAllNotifications();
            LocalNotification.SendNotification(0, DAY_TIME, Localizator.s("push_title"), Localizator.s("push_descr"), Color.white, true, true);

            DG.Tweening.Sequence s = DG.Tweening.DOTween.Sequence();
            // The panel grows from zero to 1.1 over one second, then settles to full size in 0.2
            // seconds.
            s.Append(panel.transform.DOScale(Vector3.one * 1.1f, 1f).ChangeStartValue(Vector3.zero));
            s.Append(panel.transform.DOScale(Vector3.one, 0.2f).ChangeStartValue(Vector3.one * 1.1f));
            s.Play();

            // The claim button scales in from zero after a two-second delay.
            button.transform.DOScale(Vector3.one, 0.5f).SetDelay(2f).ChangeStartValue(Vector3.zero).Play();

            gameObject.SetActive(true);
            Active = true;

            button.SetActive(true);
            timer.gameObject.SetActive(false);
            closeButton.SetActive(false);
        }
        else if (hideIfNoBonus)
        {
            gameObject.SetActive(false);
            Active = false;
        }
        else
        {
            // No reward is due, so the window opens in countdown mode with the claim button
            // hidden.
            gameObject.SetActive(true);
            Active = true;
            button.SetActive(false);
            ShowTimer(GetTimeToNext());

            int nextDay = GetNextBonusDay();
            days.SetDays(nextDay, m_RewardItems, m_RewardMoney);

            if (nextDay < m_RewardItems.Length && nextDay >= 0)
            {
                ShopItemDescription item = ShopItemsController.instance.GetItemById(m_RewardItems[nextDay]);
                if (!item.IsBuyed())
                {
                    title.text = string.Format(Localizator.s("tomorrow_prize"), Localizator.s(item.titleId));
                    icon.sprite = item.GetCroppedSprite();
                }
                else
                {
                    title.text = string.Format(Localizator.s("tomorrow_prize"), "+" + m_RewardMoney[nextDay]);
                    icon.sprite = coinsSprite;
                }
            }
            else
            {
                title.text = string.Format(Localizator.s("tomorrow_prize"), "+" + m_RewardMoney[m_RewardMoney.Length - 1]);
                icon.sprite = coinsSprite;
            }
        }
    }

    private void ShowTimer(int time)
    {
        button.SetActive(false);
        timer.gameObject.SetActive(true);
        closeButton.SetActive(true);

        timeToNext = time;
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
        Active = false;
    }

    /// <summary>
    /// Returns 1 before any pickup; otherwise whole days since the anchor plus one, e.g. anchor T
    /// and now T+30h gives floor(1.25) + 1 = 2.
    /// </summary>
    private int GetNextBonusDay()
    {
        int timeNow = GetCurrentTime();
        int lastTime = PlayerPrefs.GetInt(PREFS_KEY, 0);
        int firstTime = PlayerPrefs.GetInt(PREFS_KEY_FIRST, 0);

        if (lastTime == 0) return 1;

        return Mathf.FloorToInt((timeNow - firstTime) / (float)DAY_TIME) + 1;
    }

    /// <summary>
    /// Seconds until one day after the last pickup, or 0 before any pickup; goes negative once that
    /// moment has passed.
    /// </summary>
    public int GetTimeToNext()
    {
        int timeNow = GetCurrentTime();
        int lastTime = PlayerPrefs.GetInt(PREFS_KEY, 0);
        if (lastTime == 0) return 0;
        return lastTime + DAY_TIME - timeNow;
    }

    /// <summary>
    /// Returns -1 while a pickup lies within the last day, 0 before any pickup or after a gap of
    /// two days or more, and otherwise whole days since the anchor. Pass reset false to probe
    /// without clearing the stored keys.
    /// </summary>
    public int GetCurrentBonusDay(bool reset = true)
    {
        int timeNow = GetCurrentTime();
        int lastTime = PlayerPrefs.GetInt(PREFS_KEY, 0);
        int firstTime = PlayerPrefs.GetInt(PREFS_KEY_FIRST, 0);

        if (lastTime == 0) return 0;
        // Strict comparison: exactly one day after a pickup still counts as not due.
        if (timeNow - lastTime > DAY_TIME)
        {
            if (timeNow - lastTime >= DAY_TIME * 2)
            {
                if (reset)
                {
                    // Clearing both keys restarts the streak at day 0.
                    PlayerPrefs.SetInt(PREFS_KEY_FIRST, 0);
                    PlayerPrefs.SetInt(PREFS_KEY, 0);
                }
                return 0;
            }
            return Mathf.FloorToInt((timeNow - firstTime) / (float)DAY_TIME);
        }

        return -1;
    }

    void Update()
    {
        if (timer.gameObject.activeSelf)
        {
            timeToNext -= Time.deltaTime;
            // Example: 3725.4 seconds left gives 1 hour, 2 minutes and 5 seconds, shown as
            // 01:02:05.
            int hours = (int)timeToNext / 3600;
            int minutes = ((int)timeToNext - hours * 3600) / 60;
            int seconds = (int)timeToNext % 60;

            timer.text = string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds);
        }
    }

    #endregion

    #region Logic

    /// <summary>
    /// Moves the anchor back currentDay days from now so later day counts stay aligned with the
    /// pickups. Example: day 0 claimed at T sets anchor T; day 1 claimed at T+25h sets anchor T+1h,
    /// so at T+50h the due day is floor(49/24) = 2.
    /// </summary>
    private void UpdateDays()
    {
        PlayerPrefs.SetInt(PREFS_KEY_FIRST, GetCurrentTime() - DAY_TIME * currentDay);
        PlayerPrefs.SetInt(PREFS_KEY, GetCurrentTime());
    }

    /// <summary>
    /// Grants the reward for the currentDay computed by the last Show; it does not recheck that a
    /// reward is due.
    /// </summary>
    public void PickUp()
    {
        if (currentDay < m_RewardItems.Length && currentDay >= 0)
        {
            ShopItemDescription item = ShopItemsController.instance.GetItemById(m_RewardItems[currentDay]);
            if (!item.IsBuyed())
            {
                item.Buy();
            }
            else
            {
                PlayerInfo.Add(PlayerInfo.Param.Coins, m_RewardMoney[currentDay]);
            }
        }
        else
        {
            PlayerInfo.Add(PlayerInfo.Param.Coins, m_RewardMoney[m_RewardMoney.Length - 1]);
        }

        // Timestamps are written after granting, so GetCurrentBonusDay returns -1 for the next
        // day.
        UpdateDays();


        dailyBonusMessageController.Hide();
        HideWindow();
        // UpdateDays just stored now as the last pickup, so the countdown is set to a full day
        // while the window itself stays hidden.
        ShowTimer(GetTimeToNext());
    }

    #endregion

    #region Utils

    private int GetCurrentTime()
    {
        // Whole seconds since the Unix epoch, in UTC.
        return (int)((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);
    }

    #endregion
}
