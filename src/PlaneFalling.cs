/*
 * Watches a falling plane each physics step while not paused. Once it drops below the bottom of
 * the map bounds, it detaches the plane's smoke so the smoke outlives it, hides the object and
 * triggers a plane explosion. Init must be called first to set the bounds and the owning
 * controller.
 */
using UnityEngine;

public class PlaneFalling : MonoBehaviour
{
    private Vector3 m_Velocity;
    private Vector3 m_Gravity;
    private bool m_IsFalling;
    private Rect m_MapBounds;

	private PlaneController m_PlaneController;

    public void Init(Vector3 velocity, PlaneController planeController)
    {
        m_Velocity = velocity;
        m_Gravity = Vector3.zero;
        m_IsFalling = true;

        m_MapBounds = MapController.instance.GetCurrentMap().bounds;

		m_PlaneController = planeController;
    }

    void FixedUpdate()
    {
        if (PauseScreenController.isPaused) return;

        if (m_IsFalling)
        {
            // Centre minus half the height is the bottom edge of the bounds. Deactivating the
            // object stops further FixedUpdate calls, so the explosion fires once.
            if (transform.position.y < m_MapBounds.center.y - m_MapBounds.size.y * 0.5f)
            {
				m_PlaneController.smokeBack.transform.SetParent(null);
				m_PlaneController.smokeEngine.transform.SetParent(null);

				this.gameObject.SetActive(false);
                ExplosionManager.instance.Explode(transform.position, ExplosionController.ExplosionType.Plane);

                SoundManager.Play("explosion2", false, true);
			}
        }
    }
}
