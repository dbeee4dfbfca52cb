/*
 * Controls how a plane looks. At Start every child SpriteRenderer goes into a player or enemy
 * sorting layer according to team. SwapDirection mirrors the plane vertically, Update shows the
 * lock marker while the player's weapon targets this plane, and SetVisible toggles all child
 * renderers.
 */
using UnityEngine;

public class PlaneVisual : MonoBehaviour {

    public Propeller propeller;

    public GameObject targetLock;

    PlaneController m_PlaneController;
    public PlaneController planeController {
        get {
            if (m_PlaneController == null) {
                m_PlaneController = transform.GetComponent<PlaneController>();
            }
            return m_PlaneController;
        }
    }

    public bool isToRight {
        get;
        private set;
    }

    void Start() {
        isToRight = true;
        var renderers = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < renderers.Length; i++) {
            // Team 0 gets the player layer; any other team gets the enemy layer.
            if (planeController.TeamId == 0) {
                renderers[i].sortingLayerName = "PlayerPlane";
            } else {
                renderers[i].sortingLayerName = "EnemyPlane";
            }
        }
    }

    public void SwapDirection(bool toRight) {
        isToRight = toRight;
        if (toRight) {
            // Only the sign of y changes and its magnitude is kept, so repeated calls with the
            // same direction leave the scale unchanged.
            transform.localScale = new Vector3(transform.localScale.x, Mathf.Abs(transform.localScale.y), transform.localScale.z);
        } else {
            transform.localScale = new Vector3(transform.localScale.x, -Mathf.Abs(transform.localScale.y), transform.localScale.z);
        }
    }

    public void Update() {
        if (targetLock != null && GameController.instance.PlayerControl != null) {
            // The player's target is refreshed by PlaneWeapon.FindTarget every half second, so the
            // marker follows that cadence.
            if (GameController.instance.PlayerControl.planeWeapon.target == transform) {
                targetLock.SetActive(true);
            } else {
                targetLock.SetActive(false);
            }
        }
    }

    public void SetVisible(bool isVisible) {
        var renderers = GetComponentsInChildren<SpriteRenderer>();
        foreach(var r in renderers) {
			r.enabled = isVisible;
        }
    }
}
