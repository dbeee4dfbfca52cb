/*
 * Fills in the victory window, plays its sound and entry scale, counts the coin reward up from
 * zero, credits it to the player and runs a timed fireworks animation. Another button opens the
 * leaderboard after sign-in.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WinWindowController : MonoBehaviour
{
    public string addColor = "00ff00";
    public Text rating;
    public Text games;
    public Counter coins;
    public Animator fireworks;

    #region Button Handlers

    /// <summary>
    /// Plays the win sound, fills in rating and wins/played and credits the coins; ButtonNext goes
    /// on to the results screen.
    /// </summary>
    public void Show(int rating, int ratingAdd, int wins, int played, int coins)
    {
        SoundManager.Play("victory");

        // Example: rating 1200 and ratingAdd 15 give 1200+ followed by 15 in rich-text color
        // 00ff00.
        this.rating.text = rating + "+" + "<color=#" + addColor + ">" + ratingAdd + "</color>";
        games.text = wins + "/" + played;

        // The window shrinks from triple size to normal over one second.
        transform.DOScale(Vector3.one, 1).ChangeStartValue(Vector3.one*3).Play();

        this.coins.GetComponent<Text>().text = "0";
        // The counter is forced to 0, then given the target so it animates upward.
        this.coins.ForceSetNumber(0);
        this.coins.number = coins;

        PlayerInfo.Add(PlayerInfo.Param.Coins, coins);

        // Clears timers left from an earlier Show; the fireworks play at one second and hide at
        // two.
        CancelInvoke();
        fireworks.gameObject.SetActive(false);
        Invoke("Fireworks", 1);
        Invoke("HideFireworks", 2);
        HideFireworks();
    }

    private void Fireworks()
    {
        fireworks.gameObject.SetActive(true);
        fireworks.Play("fireworks");
    }

    private void HideFireworks()
    {
        fireworks.gameObject.SetActive(false);
    }

    public void ButtonNext()
    {
        ResultsScreenController.Won = true;
        MenuController.instance.GoToScreen(typeof (ResultsScreenController));
    }

    public void ButtonLeaderboard()
    {
        Social.localUser.Authenticate(delegate(bool success)
        {
            // The leaderboard opens only if sign-in succeeds.
            if (success) Social.ShowLeaderboardUI();
        });
    }

    #endregion
}
