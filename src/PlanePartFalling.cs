/*
 * Animates a plane part as it falls. Init detaches the part from its parent, records the map
 * bounds and picks a random spin. Each unpaused physics step then moves the part along its
 * velocity direction while gravity bends that direction downward, until it drops low enough and is
 * deactivated.
 */
using UnityEngine;

public class PlanePartFalling : MonoBehaviour {

    private Vector3 m_Velocity;
    private Vector3 m_Gravity;
    private Vector3 m_Rotation;
    private bool m_IsFalling;

    private Transform m_Transform;


    protected const float BASE_SPEED = 0.1f;

    private Rect m_MapBounds;

    public void Init(Vector3 velocity) {
        m_Velocity = velocity;
        m_Gravity = Vector3.zero;

        m_IsFalling = true;

        m_MapBounds = MapController.instance.GetCurrentMap().bounds;
        m_Transform = GetComponent<Transform>();
        m_Transform.SetParent(null);
        m_Rotation = new Vector3(0f, 0f, Random.Range(-1f, 1f));
    }

    private void FixedUpdate() {
        if ( PauseScreenController.isPaused) return;

        if (m_IsFalling) {
            // Velocity is normalized, so speed stays at BASE_SPEED and gravity changes only the
            // direction.
            m_Transform.position += m_Velocity.normalized * BASE_SPEED;
            m_Transform.eulerAngles += m_Rotation;
            m_Velocity += m_Gravity;
            // Gravity grows by 0.0015 each step, so the downward pull increases over time.
            m_Gravity -= new Vector3(0f, 0.0015f, 0f);

            // The threshold is 40% of the map height below the map center, which is 10% above the
            // map's bottom edge.
            if (transform.position.y < m_MapBounds.center.y - m_MapBounds.size.y * 0.4f) {
                this.gameObject.SetActive(false);
                m_IsFalling = false;
            }
        }
    }

    public void Reset() {
        m_IsFalling = false;
    }
}
