/*
 * Writes the time until the next daily reward into a Text each frame, or a localized ready label
 * when none remains.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusTimer : MonoBehaviour
{
    public DailyBonusController DailyBonusController;

    private Text _timerText;

    #region Unity methods

    void Start()
    {
        _timerText = gameObject.GetComponent<Text>();
    }

    void Update()
    {
        var time = DailyBonusController.GetTimeToNext();

        if (time > 0)
        {
            // Rounds up to whole minutes: 3725 seconds gives 63, shown as 1H 03M; 59 seconds gives
            // 01M.
            time = (time / 60) + 1;

            if (time >= 60)
            {
                _timerText.text = (time / 60) + "H ";
            }
            else
            {
                _timerText.text = string.Empty;
            }

            _timerText.text += (time % 60).ToString("00") + "M";
        }
        else
        {
            _timerText.text = Localizator.s("ready");
        }
    }

    #endregion
}
