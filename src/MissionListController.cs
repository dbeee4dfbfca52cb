/*
 * Fills a scroll view with one mission item per entry, built from the UI/MissionItem prefab, and
 * can ask the items already there to initialise again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionListController : MonoBehaviour {

    private ScrollRect m_ScrollRect;
    private IScreenController m_Screen;
    private MissionItemController[] views;

    public void Init(Missions.MissionInfo[] items, IScreenController screen, bool canSkip = true)
    {
        m_Screen = screen;

        m_ScrollRect = GetComponentInChildren<ScrollRect>();

        foreach (Transform view in m_ScrollRect.content.transform)
        {
            // Clears items from an earlier Init; Destroy takes effect at the end of the frame.
            Destroy(view.gameObject);
        }

        foreach (Missions.MissionInfo item in items)
        {
            GameObject mission = Instantiate(Resources.Load("UI/MissionItem") as GameObject);
            mission.transform.SetParent(m_ScrollRect.content.transform);
            // Resets scale after parenting, since SetParent keeps world scale by default.
            mission.GetComponent<RectTransform>().localScale = Vector3.one;
            mission.GetComponent<MissionItemController>().Init(this, item, canSkip);
        }
    }

    public void UpdateItems()
    {
        views = this.GetComponentsInChildren<MissionItemController>();
        for(int i=0;i<views.Length;i++){
            views[i].Init(null, null, true);
        }
    }
}
