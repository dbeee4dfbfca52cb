/*
 * Keeps an Image's fill amount in step with one player parameter, mapped between a settable
 * minimum and maximum; it listens to change events and recomputes when either bound changes.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Image))]
public class PlayerInfoSlider : MonoBehaviour
{
    public PlayerInfo.Param param;

    private string m_Param;
    private Image m_Image;

    private float m_MinValue;
    private float m_MaxValue = 1f;

    void Awake()
    {
        m_Image = GetComponent<Image>();
        if (m_Image != null)
        {
            m_Param = param.ToString();
            PlayerInfo.OnParamChanged += OnParamChanged;

            OnParamChanged(m_Param, PlayerInfo.Get(param));
        }
    }

    void OnDestroy()
    {
        PlayerInfo.OnParamChanged -= OnParamChanged;
    }

    void OnParamChanged(string param, object value)
    {
        if (param == m_Param && m_Image != null)
        {
            // The value must be a boxed float. Example: min 0, max 200 and value 50 give a fill of
            // 0.25.
            m_Image.fillAmount = ((float)value - m_MinValue) / (m_MaxValue - m_MinValue);
        }
    }

    public void SetMaxValue(float value)
    {
        m_MaxValue = value;
        OnParamChanged(m_Param, PlayerInfo.Get(param));
    }

    public void SetMinValue(float value)
    {
        m_MinValue = value;
        OnParamChanged(m_Param, PlayerInfo.Get(param));
    }
}
