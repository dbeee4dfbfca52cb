/*
 * Shows one player parameter in a Text, passing it through the overridable Format. With a Counter
 * on the same object, the counter is set straight to the start value and later changes are handed
 * to it, with Format applied through the formatter hook.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfoText : MonoBehaviour
{
    public PlayerInfo.Param param;

    private string m_Param;
    private Text m_Text;
    private Counter m_Counter;

    void Awake()
    {
        m_Text = GetComponent<Text>();
        m_Counter = GetComponent<Counter>();

        if (m_Counter != null) {
            m_Counter.SetFormatter(Formatter);
        }

        if (m_Text != null)
        {
            m_Param = param.ToString();
            PlayerInfo.OnParamChanged += OnParamChanged;
            
            if (m_Counter) {
                m_Counter.ForceSetNumber((long)PlayerInfo.Get(param));
            }

            OnParamChanged(m_Param, PlayerInfo.Get(param));
        }
    }

    void OnParamChanged(string param, object value)
    {
        if (param == m_Param) {
            if (m_Counter == null) {
                m_Text.text = Format(value.ToString());
            } else {
                // The value is unboxed as a float and truncated, so 12.9 becomes 12.
                m_Counter.number = (long)(float)value;
            }
        }
    }

    private string Formatter(long v) {
        return Format(v.ToString());
    }

    protected virtual string Format(string text)
    {
        return text;
    }

    void OnEnable()
    {
        // Refreshes on every enable, so the label is current when shown again.
        OnParamChanged(m_Param, PlayerInfo.Get(param));
    }

    void OnDestroy()
    {
        PlayerInfo.OnParamChanged -= OnParamChanged;
    }
}
