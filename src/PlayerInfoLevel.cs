/*
 * Shows the player level for a score instead of the raw number.
 */
using UnityEngine;

public class PlayerInfoLevel : PlayerInfoText
{
    protected override string Format(string text)
    {
        long score = long.Parse(text);
        return PlayerLevels.GetLevel(score).level.ToString();
    }
}
