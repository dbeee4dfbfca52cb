/*
 * Drives an on-screen joystick whose knob follows the pointer within a square around the spot
 * where it was enabled. Update turns the knob's offset into values between -1 and 1 and stores
 * them in a static table keyed by axis id, which GetAxis reads from anywhere. Disable recentres
 * the knob and zeroes both axes. Init records the circle's starting position, which SetToZero
 * restores.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Joystick : MonoBehaviour
{
	public enum AxisOption
	{
		Both, // Use both
		OnlyHorizontal, // Only horizontal
		OnlyVertical // Only vertical
	}

	public int MovementRange = 100;
	public AxisOption axesToUse = AxisOption.Both; // The options for the axes that the still will use
	public int horizontalAxisId;
	public int verticalAxisId = 1;

	public Image circle;
	public Image pointer;

	private bool m_IsEnabled = false;
    public Vector3 m_StartPos;
    public Vector3 m_GameStartPos;
    private bool m_UseX; // Toggle for using the x axis
	private bool m_UseY; // Toggle for using the Y axis
	private bool initialized;

    public void Awake()
	{
		// Axis ids share one static table across all joysticks, so a reused id is logged and both
		// joysticks write the same entry.
		if (!m_Axis.ContainsKey(horizontalAxisId))
		{
			m_Axis.Add(horizontalAxisId, 0);
		}
		else
		{
			Debug.LogError("Duplicate buttons horizontalAxisId: " + horizontalAxisId);
		}

		if (!m_Axis.ContainsKey(verticalAxisId))
		{
			m_Axis.Add(verticalAxisId, 0);
		}
		else
		{
			Debug.LogError("Duplicate buttons verticalAxisId: " + verticalAxisId);
		}
	}

	void Start()
	{
		if (!initialized)
		{
			Init();
		}
	}

	void Init()
	{
		if (initialized)
		{
			return;
		}
		m_StartPos = circle.transform.position;
        m_GameStartPos = new Vector3(m_StartPos.x, m_StartPos.y, m_StartPos.z);
        m_UseX = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyHorizontal);
		m_UseY = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyVertical);
		initialized = true;
		Disable();
	}

	public void Enable(Vector2 position)
	{
		// The touch point becomes the new centre, so offsets are measured from where the stick was
		// placed.
		m_StartPos = position;
        transform.position = position;
		circle.transform.position = position;

		if (circle != null) {
			circle.enabled = true;
			circle.GetComponent<Fader>().Fade(Color.clear, Color.white, 0.1f);			
		}
		if (pointer != null) {
			pointer.enabled = true;
			pointer.GetComponent<Fader>().Fade(Color.clear, Color.white, 0.1f);		
		}

		m_IsEnabled = true;
	}

	public void Disable()
	{
        transform.position = m_StartPos;
		UpdateVirtualAxes (m_StartPos);
		if (circle != null) {
			circle.GetComponent<Fader>().Fade(Color.white, Color.clear, 10.0f, ()=> {
				circle.enabled = false; 
			});
		}
		if (pointer != null) {
			pointer.GetComponent<Fader>().Fade(Color.white, Color.clear, 20.0f, ()=> {
				pointer.enabled = false; 
			});
		}
		m_IsEnabled = false;
	}

	void UpdateVirtualAxes(Vector3 position)
	{
		// Gives (position - start) / MovementRange on each axis. With a range of 100, a knob 50
		// right of and 30 above the centre yields 0.5 and 0.3.
		Vector2 delta = m_StartPos - position;
		delta.y = -delta.y;
		delta /= MovementRange;
		m_Axis[horizontalAxisId] = -delta.x;
		m_Axis[verticalAxisId] = delta.y;
	}

	public void SetToZero()
	{
		if (!initialized)
		{
			Init();
		}

        transform.position = m_GameStartPos;
		circle.transform.position = m_GameStartPos;
    }

    public void Update()
	{
        if (PauseScreenController.isPaused)
        {
            return;
        }

        if (!m_IsEnabled)
        {
            return;
        }

		Vector3 newPos = Vector3.zero;

		Vector2 pos = Input.mousePosition;
		// With two or more touches, the leftmost one steers the stick; otherwise the mouse
		// position is used.
		if (Input.touchCount > 1) {
			float minX = float.MaxValue;
			int id = 0;
			for (int i = 0; i < Input.touchCount; i++) {
				if (Input.GetTouch (i).position.x < minX) {
					minX = Input.GetTouch (i).position.x;
					id = i;
				}
			}
			pos = Input.GetTouch (id).position;
		}

        if (m_UseX)
		{
			// Each axis is truncated to whole units and clamped on its own, so the knob moves
			// within a square, and an unused axis stays at the centre.
			int delta = (int)(pos.x - m_StartPos.x);
			delta = Mathf.Clamp(delta, -MovementRange, MovementRange);
			newPos.x = delta;
		}

		if (m_UseY)
		{
			int delta = (int)(pos.y - m_StartPos.y);
			delta = Mathf.Clamp(delta, -MovementRange, MovementRange);
			newPos.y = delta;
		}
        transform.position = new Vector3(m_StartPos.x + newPos.x, m_StartPos.y + newPos.y, m_StartPos.z + newPos.z);
        UpdateVirtualAxes(transform.position);
	}

	/// <summary>
	/// Entries are added in Awake and never removed. GetAxis returns 0 for ids not in the table.
	/// </summary>
	private static Dictionary<int, float> m_Axis = new Dictionary<int, float>();

	public static float GetAxis(int id)
	{
		if (m_Axis.ContainsKey(id))
		{
			return m_Axis[id];
		}
		return 0f;
	}
}
