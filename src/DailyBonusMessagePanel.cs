/*
 * Shows the prompt and plays its entry animation only when it was hidden, so repeated calls do not
 * restart it; HideText hides only the first child.
 */
using UnityEngine;

public class DailyBonusMessagePanel : MonoBehaviour
{
    public void Show()
    {
        if ( !gameObject.activeSelf ) {
            gameObject.SetActive(true);
            transform.GetChild(0).gameObject.SetActive(true);
            GetComponent<Animator>().Play("daily_prize_in");
        }
    }

    public void HideText()
    {
        transform.GetChild(0).gameObject.SetActive(false);
    }

    public void Hide() 
    {
        gameObject.SetActive(false);
    }
}
