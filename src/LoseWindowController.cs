/*
 * Plays the defeat sound, fills the rating and games texts and scales the window in, then goes
 * straight to the results screen marked as a loss.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LoseWindowController : MonoBehaviour {

    public Text rating, games;
    public string addColor = "00ff00";

	public void Show (int rating, int ratingAdd, int wins, int played) {
        SoundManager.Play("defeat", false, true);

        // Rich text: a rating of 1200 and a gain of 15 read 1200+15, with the 15 in addColor.
        this.rating.text = rating + "+<color=#" + addColor + ">" + ratingAdd + "</color>";
        this.games.text = wins + "/" + played;
        transform.DOScale(Vector3.one, 1f).ChangeStartValue(Vector3.one * 3, -1).Play();
        ButtonNext();
	}

	public void ButtonNext(){
		ResultsScreenController.Won = false;
		MenuController.instance.GoToScreen(typeof(ResultsScreenController));
	}

    public void ButtonLeaderboard()
    {
		Social.localUser.Authenticate((bool success) => {
			if (success) {
				Social.ShowLeaderboardUI();
			}
		});
    }
}
