/*
 * Polls the bonus window once a second and shows a small prompt panel while a reward is due,
 * hiding it otherwise; tapping the prompt opens the full window.
 */
using UnityEngine;

public class DailyBonusMessageController : MonoBehaviour
{
    public DailyBonusController window;
    public DailyBonusMessagePanel panel;

    #region Unity methods

    void Start()
    {
        InvokeRepeating("CheckBonus", 1f, 1f);
        panel.Hide();
    }

    #endregion

    #region Logic

    private void CheckBonus()
    {
        // reset is false so this polling never clears the stored streak.
        int day = window.GetCurrentBonusDay(false);
        if (day >= 0) 
        {
            Debug.Log("Bonus for day " + day);
            panel.Show();
        }
        else 
        {
            panel.Hide();
        }
    }

    #endregion

    #region Handlers
    public void ShowDailyuBonusWindow() 
    {
        window.Show(true, true);
        panel.Hide();
    }

    public void Hide() 
    {
        panel.Hide();
    }
    #endregion
}
