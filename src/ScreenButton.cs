/*
 * Tracks pressed state for on-screen buttons in a static table keyed by buttonId, so other code
 * can poll IsPressed without a reference. The button's Image also switches between the normal and
 * pressed colors.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScreenButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public Color NormalColor;
	public Color PressedColor;
	
	private Image targetGraphics;

	public int buttonId;

	private static Dictionary<int, bool> m_IsPressed = new Dictionary<int, bool>();

	public void Awake()
	{
		// A duplicate id is logged and shares the first button's entry.
		if (!m_IsPressed.ContainsKey(buttonId))
		{
			m_IsPressed.Add(buttonId, false);
		} else
		{
			Debug.LogError("Duplicate buttons id: " + buttonId);
		}

		targetGraphics = GetComponent<Image>();
		if (targetGraphics != null) targetGraphics.color = NormalColor;
	}

	public void OnPointerDown (PointerEventData eventData)
	{
		if (targetGraphics != null) targetGraphics.color = PressedColor;
		m_IsPressed[buttonId] = true;
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		if (targetGraphics != null) targetGraphics.color = NormalColor;
		m_IsPressed[buttonId] = false;
	}

	private void OnDisable()
	{
		if (targetGraphics != null) targetGraphics.color = NormalColor;
		// Disabling mid-press clears the state so it cannot stay stuck pressed.
		m_IsPressed[buttonId] = false;
	}

	public static bool IsPressed(int id)
	{
		// Unknown ids read as not pressed.
		return m_IsPressed.ContainsKey(id) && m_IsPressed[id];
	}

}
