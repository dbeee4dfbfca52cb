/*
 * Moves the camera toward the target plane, clamped so the view rect from GetBounds stays inside
 * the current map's bounds, plus a random jitter for a short time after Shake; with no target the
 * camera keeps its own position, still clamped.
 */
using UnityEngine;

/// <summary>
/// Follows the player's plane with the orthographic camera cam, kept inside the current map's bounds.
/// </summary>
public class CameraController : MonoBehaviour
{
	private static CameraController m_Instance;
	public static CameraController instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType<CameraController>();
			}
			return m_Instance;
		}
	}

	public Camera cam;
	private const float shakeTime = 0.3f;
	private const float shakeSize = 0.15f;

	private PlaneController m_Target;
	private float m_ShakeUntil;

	public void SetTarget(PlaneController plane)
	{
		m_Target = plane;
	}

	public void MoveCamera(bool smooth)
	{
		Vector3 pos = m_Target != null ? (Vector3)m_Target.Position : transform.position;
		Rect view = GetBounds();
		Rect map = MapController.instance.GetCurrentMap().bounds;
		// The clamp is by half the view size. With map xMin 0, xMax 20 and a view 8 wide, x stays
		// in 4..16.
		pos.x = Mathf.Clamp(pos.x, map.xMin + view.width / 2, map.xMax - view.width / 2);
		pos.y = Mathf.Clamp(pos.y, map.yMin + view.height / 2, map.yMax - view.height / 2);
		if (Time.time < m_ShakeUntil)
		{
			// The jitter is added after clamping, so it can push the view up to shakeSize past a
			// map edge.
			pos += new Vector3(Random.Range(-shakeSize, shakeSize), Random.Range(-shakeSize, shakeSize), 0);
		}
		pos.z = transform.position.z;
		// A smooth move covers a tenth of the remaining gap per call: 10 units off moves 1.
		transform.position = smooth ? Vector3.Lerp(transform.position, pos, 0.1f) : pos;
	}

	public void Shake()
	{
		m_ShakeUntil = Time.time + shakeTime;
	}

	public Rect GetBounds()
	{
		// An orthographic size of 5 at aspect 1.6 gives a view 10 high and 16 wide, centred on the
		// camera.
		float height = cam.orthographicSize * 2;
		return new Rect(transform.position.x - height * cam.aspect / 2, transform.position.y - cam.orthographicSize, height * cam.aspect, height);
	}
}
