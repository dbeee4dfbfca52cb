/*
 * Pools PlaneController objects made from the "BotPlane" prefab; ten are created in Awake.
 * RefreshPlanes(data) syncs the pool with a snapshot: each new ID takes a free plane, creating one
 * if none is free; IDs missing from the snapshot are hidden and released; then every listed plane
 * gets its data. _busyPlanes maps ID to plane, and a plane counts as free when IsInitied is false.
 * RefreshPlanes(seconds) advances all busy planes between snapshots.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PlaneFactory : MonoBehaviour
{
    private static PlaneFactory m_Instance;
    public static PlaneFactory instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = UnityEngine.Object.FindObjectOfType<PlaneFactory>();
            }
            return m_Instance;
        }
    }
    public static bool isReady = false;

    public Transform PlanesParent;

    private List<PlaneController> _planes = new List<PlaneController>();

    private Dictionary<string, PlaneController> _busyPlanes = new Dictionary<string, PlaneController>();

    private void Awake()
    {
        for (int i = 0; i < 10; i++)
        {
            CreatePlane(null);
        }

        isReady = true;
    }

    /// <summary>
    /// The callback runs before this method returns, so the caller's lambda has its plane set
    /// before it is used.
    /// </summary>
    void CreatePlane(Action<PlaneController> onCreate = null)
    {
        var newPlane = Instantiate<GameObject>(Resources.Load<GameObject>("BotPlane"));
        _planes.Add(newPlane.GetComponent<PlaneController>());
        newPlane.transform.SetParent(PlanesParent);
        newPlane.gameObject.SetActive(false);

        if (onCreate != null)
        {
            onCreate(newPlane.GetComponent<PlaneController>());
        }
    }

    public void RefreshPlanes(PlaneData[] data)
    {
        bool refreshParams = false;

        // Each pass adds one ID to _busyPlanes, so the loop ends. Init sets IsInitied, so the same
        // free plane is never taken twice.
        while (data.FirstOrDefault(x => _busyPlanes.ContainsKey(x.ID) == false) != null)
        {
            var planeData = data.First(x => _busyPlanes.ContainsKey(x.ID) == false);
            var plane = _planes.FirstOrDefault(x => !x.IsInitied);

            if (plane == null)
            {
                CreatePlane((newPlane) =>
                                   {
                                       plane = newPlane;
                                   });
            }

            plane.Init(planeData);
            _busyPlanes.Add(planeData.ID, plane);

            refreshParams = true;
        }

        // Player params are requested only when at least one plane was newly taken.
        if (refreshParams) GameController.instance.GetPlayerParams();

        // Releases every busy ID absent from the snapshot, one per pass.
        while (_busyPlanes.Keys.FirstOrDefault(x => data.FirstOrDefault(y => y.ID == x) == null) != null)
        {
            var id = _busyPlanes.Keys.First(x => data.FirstOrDefault(y => y.ID == x) == null);
            _busyPlanes[id].Hide();
            _busyPlanes.Remove(id);
        }

        // After both loops each snapshot ID is a key, so the indexer finds it.
        foreach (var planeData in data)
        {
            _busyPlanes[planeData.ID].RefreshPlane(planeData);
        }
	}

    public void RefreshPlanes(float seconds)
    {
        foreach (var plane in _busyPlanes.Values)
        {
            plane.RefreshPlane(seconds);
        }
    }

    public PlaneController GetPlane(string id)
    {
        return _busyPlanes.Values.FirstOrDefault(x => x.ID == id);
    }

    /// <summary>
    /// Hides active planes and forgets the ID map but keeps every pooled object.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < _planes.Count; i++)
        {
            if (_planes[i].IsInitied)
            {
                _planes[i].Hide();
            }
        }
        _busyPlanes.Clear();
    }

    /// <summary>
    /// Params for IDs with no busy plane are ignored.
    /// </summary>
    public void RefreshParams(PlayerParams[] paramses)
    {
        for (int i = 0; i < paramses.Length; i++)
        {
            if (_busyPlanes.ContainsKey(paramses[i].ID))
            {
                _busyPlanes[paramses[i].ID].RefreshParams(paramses[i]);
            }
        }
    }
}
