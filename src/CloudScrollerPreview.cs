/*
 * Scrolls a UI image left by 10 units each physics step from its start position, wrapping once it
 * has moved past its start x plus its width.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloudScrollerPreview : MonoBehaviour {


    private Image m_Image;
    private RectTransform m_RectTransform;
    private Vector2 m_StartPosition;
    private float m_Offset;


    void Start() {
        m_Image = GetComponent<Image>();
        m_RectTransform = GetComponent<RectTransform>();

        m_StartPosition = new Vector2(m_RectTransform.anchoredPosition.x, m_RectTransform.anchoredPosition.y);
    }

    private void FixedUpdate() {
        m_Offset += 10f;

        // With start x 0 and width 200, an offset of 210 resets to -200, so the image reappears
        // 200 to the right of its start.
        if (m_Offset > m_StartPosition.x + m_RectTransform.sizeDelta.x) {
            m_Offset = -m_RectTransform.sizeDelta.x;
        }
        
        m_RectTransform.anchoredPosition = m_StartPosition - new Vector2(m_Offset, 0f);
    }

}
