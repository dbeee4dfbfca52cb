/*
 * Fills the pre-match enemy panel. Show displays or hides the plane preview depending on whether
 * an enemy is given, and writes an mm:ss countdown into a localized format string. SetUserData
 * copies the opponent's name, rating and wins into text fields.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EnemyInfoController : MonoBehaviour
{
    public Text countdown;
    public Text rating;
    public Text wins;
    public Text nickname;

    public PlanePreviewController preview;

    public void Show(PlaneController enemy, int time)
    {
        if (enemy != null)
        {
            Debug.Log($"{time}: {enemy.planeBuilder.engineId}");
            preview.RefreshPlane(enemy.planeBuilder, false);
            preview.gameObject.SetActive(true);
        }
        else
        {
            Debug.Log($"{time}: enemy is null");
            preview.gameObject.SetActive(false);
        }

        // Seconds are split into minutes and remainder: 125 becomes 02:05.
        var timeText = string.Format("{0:D2}:{1:D2}", 
            time / 60, 
            time % 60);
        
        countdown.text = String.Format(Localizator.s("enemy_countdown"), timeText);
    }

    public void SetUserData(string username, string rating, string wins)
    {
        this.rating.text = rating;
        this.wins.text = wins;
        this.nickname.text = username;
    }
}
