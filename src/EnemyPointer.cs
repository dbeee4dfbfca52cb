/*
 * Places a UI arrow that points from the player toward a target plane lying outside the camera
 * bounds. Each unpaused Update fetches the target's PlaneController once, parks the arrow off
 * screen if the target is dead, and hides the arrow while the target is visible. Otherwise it
 * clips the player-to-target ray at the camera rectangle, converts that world point to screen
 * space divided by the canvas scale, and rotates the arrow along the ray.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyPointer : MonoBehaviour {

    public Transform target;

    Image m_Image;
    RectTransform m_RectTransform;

    PlaneController m_Target;

    void Awake() {
        m_Image = GetComponent<Image>();
        m_RectTransform = GetComponent<RectTransform>();
        // Zero anchors measure anchoredPosition from the lower-left corner, which matches the
        // screen coordinates WorldToScreenPoint returns.
        m_RectTransform.anchorMin = Vector2.zero;
        m_RectTransform.anchorMax = Vector2.zero;
    }

    void Update() {
        if (PauseScreenController.isPaused) return;

        if(target != null && GameController.instance.PlayerControl != null) {
            if (m_Target == null) {
                m_Target = target.GetComponent<PlaneController>();
            }
            if ( m_Target.isDead ) {
                // Moves the arrow far to the left instead of disabling the image.
                m_RectTransform.anchoredPosition = new Vector2(-1000f, 0f);
                return;
            }
            var cameraRect = CameraController.instance.GetBounds();
            if (!cameraRect.Contains(target.transform.position)) {
                m_Image.enabled = true;
                Vector3 playerPos = GameController.instance.PlayerControl.transform.position;
                Vector3 targetPos = target.transform.position - playerPos;
                float distance = targetPos.magnitude;
                float newX = 0f, newY = 0f;
                if (targetPos.x > 0f) {
                    if (targetPos.y != 0f) {
                        // The distance to the camera edge along the player-to-target ray is the
                        // edge gap scaled by distance/x. With an edge 8 to the right and the
                        // target at (4,3), distance is 5, giving 8·5/4 = 10.
                        newX = (cameraRect.xMax - playerPos.x) * distance / targetPos.x;
                    } else {
                        newX = cameraRect.xMax - playerPos.x;
                    }
                } else if (targetPos.x < 0f) {
                    if (targetPos.y != 0f) {
                        newX = (cameraRect.xMin - playerPos.x) * distance / targetPos.x;
                    } else {
                        // When y is 0, distance equals |x|, so this gives the same value as the
                        // general formula, as a positive gap to the left edge.
                        newX = playerPos.x - cameraRect.xMin;
                    }
                }
                if (targetPos.y > 0f) {
                    if (targetPos.x != 0f) {
                        newY = (cameraRect.yMax - playerPos.y) * distance / targetPos.y;
                    } else {
                        newY = cameraRect.yMax - playerPos.y;
                    }
                } else if (targetPos.y < 0f) {
                    if (targetPos.x != 0f) {
                        newY = (cameraRect.yMin - playerPos.y) * distance / targetPos.y;
                    } else {
                        newY = playerPos.y - cameraRect.yMin;
                    }
                }

                // Pulling each distance in by 1 keeps the arrow just inside the edge. A
                // non-positive result, from an axis with no component toward an edge, becomes 100
                // so that Mathf.Min picks the other axis.
                newX -= 1f;
                newY -= 1f;
                if (newX <= 0f) {
                    newX = 100f;
                }
                if (newY <= 0f) {
                    newY = 100f;
                }
                // The shorter of the two distances is the point where the ray first meets an edge
                // of the camera rectangle.
                Vector2 enemyPosition = playerPos + targetPos.normalized * Mathf.Min(newX, newY);
                m_RectTransform.anchoredPosition = CameraController.instance.cam.WorldToScreenPoint(enemyPosition) / GameScreenController.instance.canvasScale;
                // The -90 is because the arrow sprite points up at zero rotation.
                m_RectTransform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(targetPos.y, targetPos.x) * Mathf.Rad2Deg - 90);

            } else {
                m_Image.enabled = false;
            }
        }

    }

}
