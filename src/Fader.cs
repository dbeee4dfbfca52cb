/*
 * Tweens the color of an attached SpriteRenderer and/or Image linearly between two colors over a
 * time in seconds, then calls an optional callback. Awake sets both current and target to the
 * component's existing color, so nothing animates until Fade supplies a start, end and duration.
 * Update then advances by frame time while current differs from target.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Fader : MonoBehaviour {

    private SpriteRenderer m_SpriteRenderer;
    private Image m_Image;
    private float m_CurrentTime = 0f;
    private Action m_Callback;

    private Color m_From = Color.white;
    private Color m_Target = Color.clear;
    private Color m_Current = Color.white;

    private float m_Time = 1f;

    void Awake() {
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        m_Image = GetComponent<Image>();

        if (m_SpriteRenderer != null) {
            m_Current = m_SpriteRenderer.color;
        }
        // When both components exist, the Image color takes precedence.
        if (m_Image != null) {
            m_Current = m_Image.color;
        }
        m_Target = m_Current;
    }

    public void Fade(Color from, Color to, float time, Action callback = null) {
        m_Callback = callback;
        m_Time = time;

        m_From = from;
        m_Current = from;
        m_Target = to;
        m_CurrentTime = 0f;

        if (m_SpriteRenderer != null) {
            m_SpriteRenderer.color = m_From;
        }
        if (m_Image != null) {
            m_Image.color = m_From;
        }
    }

    void Update() {
        // If Fade is given equal from and to colors, this check is false at once and the callback
        // never runs.
        if (m_Current != m_Target) {
            m_CurrentTime += Time.deltaTime;
            // At the end the color snaps to the exact target, which makes current equal target, so
            // Update stops and the callback runs once.
            if (m_CurrentTime >= m_Time) {
                m_Current = m_Target;
                m_CurrentTime = m_Time;

                if (m_Callback != null) {
                    m_Callback();
                }
            } else {
                // One second into a 2 second fade, 1/2 = 0.5 blends the two colors evenly.
                m_Current = Color.Lerp(m_From, m_Target, m_CurrentTime / m_Time);
            }
            if (m_SpriteRenderer != null) {
                m_SpriteRenderer.color = m_Current;
            }
            if (m_Image != null) {
                m_Image.color = m_Current;
            }
        }
    }
}
