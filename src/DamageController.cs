/*
 * Flashes a UI image white whenever the player health value sent through MessageBus drops below
 * the last value seen, then fades it back to transparent over physics steps. Start subscribes and
 * OnDestroy unsubscribes; the handler records each new health value, and FixedUpdate runs the
 * fade.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class DamageController : MonoBehaviour
{
    private Color m_TargetColor;

    private Image m_Image;
    private bool m_IsFade;

    private float m_Health;

    void Start()
    {
        m_Image = GetComponent<Image>();
        m_Image.color = Color.clear;

        // Health starts at 0, so a first positive report does not count as a drop.
        m_Health = 0f;

        MessageBus.OnParamChanged += OnParamChangedValue;
    }

    void OnDestroy()
    {
        MessageBus.OnParamChanged -= OnParamChangedValue;
    }

    void OnParamChangedValue(MessageBus.Params param, System.Object value)
    {
        if (param == MessageBus.Params.playerHealth && value is float)
        {
            // A drop during a running fade does not restart it, but the new health is still
            // recorded below.
            if (!m_IsFade && (float) value < m_Health)
            {
                m_IsFade = true;
                m_TargetColor = Color.clear;
                m_Image.color = Color.white;
            }

            m_Health = (float) value;
        }
    }

    void FixedUpdate()
    {
        if (m_IsFade)
        {
            m_Image.color = Color.Lerp(m_Image.color, m_TargetColor, 0.1f);
            // Lerping by 0.1 per step never reaches the target exactly, so the fade snaps to it
            // once alpha is within 0.01.
            if (Mathf.Abs(m_Image.color.a - m_TargetColor.a) < 0.01f)
            {
                m_IsFade = false;
                m_Image.color = m_TargetColor;
            }
        }
    }
}
