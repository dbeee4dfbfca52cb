/*
 * Keeps a scoreboard with one PlayerStat per registered plane and shows it as rows sorted by
 * kills. It merges server Statistic arrays into the list and rebuilds the rows when kills or
 * deaths change. When the local player's kill count rises, it shows a kill or multi-kill message,
 * grants experience and coins, and sends a kill message. When collapsed, the list shows only the
 * local player's row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class MatchStat : MonoBehaviour
{
    public Image expand;
    public Image Arrow;
    public GameObject itemTemplate;
    public RectTransform list;
    private float sizeY = 50f;
    private static MatchStat m_Instance;
    private bool m_IsExpanded = true;
    public Color BaseTextColor;
    public Color PlayerTextColor;

    public Color KillCollor;

    /// <summary>
    /// Times of the local player's last two kills, kept across matches, used to detect double and
    /// triple kills.
    /// </summary>
    private static float lastKill1;
    private static float lastKill2;

    public static MatchStat instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<MatchStat>();
            }
            return m_Instance;
        }
    }

    public void ToggleExpand()
    {
        m_IsExpanded = !m_IsExpanded;
        SetList();
    }

    void OnEnable()
    {
        SetList();
    }

    public void Clear()
    {
        // Removes every entry and redraws the now empty list.
        players.Clear();
        SetList();
    }

    public void Register(PlaneController p)
    {
        // Entries are compared by reference, so registering the same plane twice adds it once.
        var exists = false;
        for (int i = 0; i < players.Count; i++)
        {
            if (players[i].plane == p)
            {
                exists = true;
                break;
            }
        }
        if (!exists)
            players.Add(new PlayerStat() {plane = p});
    }

    public void StartGame()
    {
        m_IsExpanded = true;
        SetList();
        // Cancels any pending Invoke calls on this component.
        CancelInvoke();
    }

    public int GetMyPlace()
    {
        // With zero or one entry the place is 1. Otherwise the list is sorted in place, and the
        // result is 0 if no row belongs to the local, non-bot player.
        if (players.Count <= 1)
            return 1;

        players.Sort(new PlayerComparer());

        for (int i = 0; i < players.Count; i++)
        {
            if(players[i].plane.PlayerControl && !players[i].plane.IsBot)
                return (i+1);
        }

        return 0;
    }

    public int GetMyDeaths()
    {
        for (int i = 0; i < players.Count; i++)
        {
            if (players[i].plane.PlayerControl && !players[i].plane.IsBot)
                return players[i].deaths;
        }

        return 0;
    }

    public int GetMyKills()
    {
        for (int i = 0; i < players.Count; i++)
        {
            if (players[i].plane.PlayerControl && !players[i].plane.IsBot)
                return players[i].kills;
        }

        return 0;
    }

    private class PlayerComparer : IComparer<PlayerStat>
    {
        /// <summary>
        /// Sorts by kills, highest first, and breaks ties by nickname in ascending order.
        /// </summary>
        public int Compare(PlayerStat x, PlayerStat y)
        {
            var c = y.kills.CompareTo(x.kills);
            if (c == 0)
                return x.plane.Nickname.CompareTo(y.plane.Nickname);

            return c;
        }
    }

    private void Collapse()
    {
        m_IsExpanded = false;
        SetList();
    }

    public void SetList()
    {
        itemTemplate.SetActive(false);
        // The arrow turns 180 degrees when expanded. The list is 50 units tall per entry when
        // expanded, so 4 players give 200, and one 50-unit row tall when collapsed.
        Arrow.transform.localEulerAngles = new Vector3(0, 0, m_IsExpanded ? 180 : 0);
        list.sizeDelta = new Vector2(list.sizeDelta.x, m_IsExpanded ? players.Count*sizeY : sizeY);
        var children = new List<GameObject>();
        foreach (Transform child in list.transform) children.Add(child.gameObject);
        // All old rows are destroyed before new ones are built from the template.
        children.ForEach(child => Destroy(child));
        if (players.Count > 0)
        {
            players.Sort(new PlayerComparer());
            for (int i = 0; i < players.Count; i++)
            {
                // When collapsed, only the local player's row is built, and it keeps its real rank
                // number, for example "3. name".
                if (m_IsExpanded || (players[i].plane.PlayerControl && !players[i].plane.IsBot))
                {
                    var item = Instantiate(itemTemplate);
                    item.transform.SetParent(list);
                    item.SetActive(true);
                    // The local player's row shows the stored nickname. Other rows show the
                    // plane's Nickname.
                    var nick = PlayerInfo.GetNickname();
                    if (players[i].plane.PlayerControl && !players[i].plane.IsBot)
                    {
                        item.transform.GetChild(0).GetComponent<Text>().color = PlayerTextColor;
                        item.transform.GetChild(1).GetComponent<Text>().color = PlayerTextColor;
                    }
                    else if (m_IsExpanded)
                    {
                        nick = players[i].plane.Nickname;
                        item.transform.GetChild(0).GetComponent<Text>().color = BaseTextColor;
                        item.transform.GetChild(1).GetComponent<Text>().color = BaseTextColor;
                    }
                    item.GetComponent<Image>().enabled = false;
                    item.GetComponent<RectTransform>().localScale = Vector3.one;
                    item.transform.GetChild(0).GetComponent<Text>().text = (i+1) + ". " + nick;
                    item.transform.GetChild(1).GetComponent<Text>().text = players[i].kills.ToString("0");
                }
            }
        }
    }

    public class PlayerStat
    {
        public PlaneController plane;
        public int kills;
        public int deaths;
        public int hits;
    }
    private List<PlayerStat> players = new List<PlayerStat>();

    public void RefreshStats(Statistic[] stat)
    {
        var isDirty = false;

        for (int i = 0; i < stat.Length; i++)
        {
            // Entries with no matching registered plane are skipped.
            var p = players.FirstOrDefault(x => x.plane.ID == stat[i].ID);
            if (p != null)
            {
                if (p.kills != stat[i].Kill)
                {
                    p.kills = stat[i].Kill;

                    isDirty = true;
                    if (stat[i].ID == GameController.instance.PlayerID)
                    {
                        // Announces a triple kill if the kill before last was under 3 s ago, or a
                        // double kill if the last one was. For example, kills at 10, 11.5 and 12 s
                        // give a single kill, then a double, then a triple.
                        if (lastKill2 > Time.time - 3)
                            ScreenText.Show(Localizator.s("triple_kill"), KillCollor, GameController.instance.PlayerControl.Position + Vector2.up);
                        else if (lastKill1 > Time.time - 3)
                            ScreenText.Show(Localizator.s("double_kill"), KillCollor, GameController.instance.PlayerControl.Position + Vector2.up);
                        else
                            ScreenText.Show(Localizator.s("enemy_destroyed"), KillCollor, GameController.instance.PlayerControl.Position + Vector2.up);
                        lastKill2 = lastKill1;
                        lastKill1 = Time.time;

                        if (GameController.instance.isOnline)
                        {
                            // Online kills give 150 experience and 250 coins. Offline kills give
                            // 60 and 150.
                            PlayerInfo.Add(PlayerInfo.Param.Experience, 150);
                            PlayerInfo.Add(PlayerInfo.Param.Coins, 250);
                        }
                        else
                        {
                            PlayerInfo.Add(PlayerInfo.Param.Experience, 60);
                            PlayerInfo.Add(PlayerInfo.Param.Coins, 150);
                        }

                        
                        MessageBus.Send(MessageBus.Params.kill, false);
                    }
                }

                if (p.deaths != stat[i].Death)
                {
                    p.deaths = stat[i].Death;

                    isDirty = true;
                }

                // Hits are stored but not shown, so a change in hits does not force a redraw.
                if (p.hits != stat[i].Hit)
                {
                    p.hits = stat[i].Hit;
                }
            }
        }

        if (isDirty)
            SetList();
    }
}
