/*
 * A single row in the missions list. Init shows a mission, but when that mission carries
 * replaceWith it first shows the replacement and holds the original as the pending item. A swap
 * plays the complete animation, then re-runs Init with the pending item after one second. Skip
 * spends 200 coins to complete the shown mission and queue a freshly created one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dordevel.UI;

public class MissionItemController : MonoBehaviour
{
    private MissionListController m_List;
    private Missions.MissionInfo m_Item;
    private Missions.MissionInfo m_NewItem;
    private Sprite m_Sprite;
    private bool m_CanSkip;

    public ButtonWithIcon skipButton;
    public Text title;
    public Text RewardText;
    public GameObject complete;
    public Image icon;

    /// <summary>
    /// Null arguments keep the previous list and sprite. A null item hides the skip button and
    /// returns before any text is changed.
    /// </summary>
    public void Init(MissionListController list = null, Missions.MissionInfo item = null, bool canSkip = true)
    {
        if (list != null) {
            m_List = list;
        }
        if (item != null) {
            if (item.replaceWith != null) {
                Debug.Log("Replace with " + item.replaceWith.title);
                m_Item = item.replaceWith;
                // replaceWith is cleared on the original so that a later Init with it displays it
                // directly instead of swapping again.
                item.replaceWith = null;
                m_NewItem = item;
            } else {
                m_Item = item;
            }

            m_Sprite = m_Item.GetSprite();
        }
        icon.gameObject.SetActive(m_Sprite != null);
        if (m_Sprite != null) {
            icon.sprite = m_Sprite;
        }
        if (item == null) {
            skipButton.gameObject.SetActive(false);
            return;
        }
        RewardText.text = 1500.ToString();
        m_CanSkip = canSkip;
        if (skipButton != null) {
            skipButton.SetText(Localizator.s("skip").ToUpper(), Color.white, null, 200.ToString());
            skipButton.gameObject.SetActive(m_CanSkip);
        }
        if (title != null) {
            title.text = string.Format(Localizator.s(m_Item.title), (int)m_Item.GetValue());
        }
        complete.SetActive(false);
    }

    void ShowCompleteAnimation()
    {
        Animator anim = complete.GetComponent<Animator>();
        skipButton.gameObject.SetActive(false);
        complete.SetActive(true);
        if (anim != null) {
            anim.Play("complete");
        }
    }
    
    void GenerateNewMission()
    {
        m_NewItem = Missions.CreateNewCurrent();
        SwapNewMission();
    }

    void SwapNewMission()
    {
        skipButton.gameObject.SetActive(false);
        ShowCompleteAnimation();
        // Stopping earlier coroutines means a second swap within the delay restarts the one-second
        // wait instead of running two waits.
        StopAllCoroutines();
        StartCoroutine(ShowNewMission(1f));
    }

    /// <summary>
    /// Unity stops coroutines when the object is deactivated, so a pending swap is replayed each
    /// time the row becomes active again.
    /// </summary>
    void OnEnable()
    {
        if (m_NewItem != null) {
            SwapNewMission();
        }
    }

    System.Collections.IEnumerator ShowNewMission(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (m_NewItem != null) {
            m_NewItem.replaceWith = null;
            Init(m_List, m_NewItem, m_CanSkip);
            // Clearing the pending item here keeps OnEnable from replaying the swap.
            m_NewItem = null;
        }
    }

    public void Skip()
    {
        Analytics.LogEvent("mission_try_skip", null);
        // The 200-coin threshold matches the price shown on the skip button in Init.
        if (PlayerInfo.Get(PlayerInfo.Param.Coins) >= 200f) {
            PlayerInfo.Add(PlayerInfo.Param.Coins, -200f);
            Missions.SetCompleted(m_Item.title, true);
            m_Item.SetViewed();
            GenerateNewMission();
            // m_Item still refers to the skipped mission here, so the logged title is the skipped
            // one, not the newly generated one.
            Analytics.LogEvent("mission_skip", new Dictionary<string, object> {
                {"title", m_Item.title}
            });
        } else {
            NoMoneyWindow.Show();
        }
    }
}
