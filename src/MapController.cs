/*
 * Picks and shows one child map per match and drives the screen fader tweens around the start of a
 * match. It also holds static map bounds taken from the room's world params.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MapController : MonoBehaviour
{
    static MapController m_Instance = null;

    public MapInfo[] maps;

    public static Rect MapRect = new Rect();

    /// <summary>
    /// Converts min and max bounds into a Rect with origin and size. For example, X from -100 to
    /// 100 and Y from -50 to 50 give Rect(-100, -50, 200, 100).
    /// </summary>
    public static void SetMapSize(float minX, float maxX, float minY, float maxY)
    {
        MapRect = new Rect(minX, minY, maxX - minX, maxY - minY);
    }

    /// <summary>
    /// Index into maps, or -1 while no map has been picked.
    /// </summary>
    int m_MapId = -1;

    public static MapController instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<MapController>();
            }
            return m_Instance;
        }
    }
    public bool isPrepairing
    {
        get;
        private set;
    }
    public float prepairingOffset
    {
        get;
        private set;
    }

    public MapInfo GetCurrentMap()
    {
        if (m_MapId >= 0)
        {
            return maps[m_MapId];
        }
        return null;
    }

    public int GetCurrentMapId()
    {
        return m_MapId;
    }

    public int GenerateMap(int mapId = -1)
    {
        // Every child is hidden first, so only the chosen map stays active.
        foreach (Transform map in transform)
        {
            map.gameObject.SetActive(false);
        }

        // The integer Random.Range excludes its upper bound, so with 4 maps the pick is 0 to 3.
        if (mapId == -1)
            m_MapId = UnityEngine.Random.Range(0, maps.Length);
        else
            m_MapId = mapId;

        maps[m_MapId].gameObject.SetActive(true);
        StartGamePrepareAnimation();
        return m_MapId;
    }

    public void KillAnimations()
    {
        GameScreenController.instance.fader.gameObject.SetActive(false);
        GameScreenController.instance.fader.DOKill(false);
    }

    public void StartGamePrepareAnimation()
    {
        // With no current map, GenerateMap picks one and calls back into this method, so the fade
        // runs only once.
        if (GetCurrentMap() == null)
        {
            GenerateMap();
            return;
        }
        isPrepairing = true;
        prepairingOffset = 0;
        GameScreenController.instance.fader.gameObject.SetActive(true);
        GameScreenController.instance.fader.DOKill(false);
        // Fades the screen from black to clear over 2 s, then hides the fader.
        GameScreenController.instance.fader.DOColor(Color.clear, 2f).ChangeStartValue(Color.black).OnComplete(delegate { GameScreenController.instance.fader.gameObject.SetActive(false); }).Play();
    }

    public void StartGame()
    {
        GameScreenController.instance.fader.gameObject.SetActive(true);
        GameScreenController.instance.fader.DOKill(false);
        // Fades to black in 0.2 s, where preparation ends, then back to clear in 0.5 s.
        DOTween.Sequence().Append(GameScreenController.instance.fader.DOColor(Color.black, 0.2f).ChangeStartValue(Color.clear).OnComplete(delegate { isPrepairing = false; }))
            .Append(GameScreenController.instance.fader.DOColor(Color.clear, 0.5f).OnComplete(delegate { GameScreenController.instance.fader.gameObject.SetActive(false); }))
            .Play();
    }

    void FixedUpdate()
    {
        if (isPrepairing)
        {
            // Grows by 0.5 on each physics step during preparation, so after 50 steps it is 25.
            prepairingOffset += 0.5f;
        }
    }

    void OnDrawGizmos()
    {
        if (GetCurrentMap() != null)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireCube(new Vector3(GetCurrentMap().bounds.center.x, GetCurrentMap().bounds.center.y, 0), new Vector3(GetCurrentMap().bounds.size.x, GetCurrentMap().bounds.size.y, 1));
        }
    }
}
