/*
 * Drives an Image's fill amount from one chosen MessageBus parameter, dividing each float value by
 * a maximum that can be set. It subscribes in Awake and unsubscribes in OnDestroy; SetMaxValue
 * reapplies the last value so the bar rescales at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoSlider : MonoBehaviour {

    public MessageBus.Params param;

    private Image m_Image;

    private float m_CurrentValue;
    private float m_MaxValue = 1f;


	void Awake () {
        m_Image = GetComponent<Image>();

        MessageBus.OnParamChanged += OnParamChangedValue;

        if (m_Image != null) {
            OnParamChangedValue(param, 0f);
        }
    }

    void OnDestroy() {
        MessageBus.OnParamChanged -= OnParamChangedValue;
    }

    private void OnParamChangedValue(MessageBus.Params param, System.Object value) {
        if (this.param == param && value is float) {
            // With a max of 50 and a value of 25 the fill is 0.5; non-float values are ignored.
            m_Image.fillAmount = (float)value / m_MaxValue;
            m_CurrentValue = (float)value;
        }
    }

    public void SetMaxValue(float value) {
        m_MaxValue = value;
        OnParamChangedValue(param, m_CurrentValue);
    }

}
