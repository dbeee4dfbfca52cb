/*
 * Slides a message banner, with an optional icon, down into its resting spot and back up out of
 * it. Awake records the resting anchored position and parks the banner above it. Show and Hide
 * only set a target, and FixedUpdate eases toward that target while the game is not paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class AimMessageController : MonoBehaviour
{
    // Gameo object components
    public Text message;
    public Image icon;

    // RectTransform component
    private RectTransform m_RectTransform;
    private bool m_IsAnimating;
    private Vector2 m_Target = Vector2.zero;
    private Vector2 m_Initial = Vector2.zero;
    /// <summary>
    /// Raise distance for the hidden spot. Awake makes it twice the height, and the int cast
    /// truncates first, so a height of 60.7 gives 120.
    /// </summary>
    private int m_Offset = 100;

    private const int TEXT_OFFSET = 40;

    private void Awake()
    {
        m_RectTransform = GetComponent<RectTransform>();
        m_Offset = (int)m_RectTransform.sizeDelta.y * 2;
        m_Target = new Vector2(m_RectTransform.anchoredPosition.x, m_RectTransform.anchoredPosition.y);
        m_Initial = new Vector2(m_RectTransform.anchoredPosition.x, m_RectTransform.anchoredPosition.y);
        m_IsAnimating = false;
        m_RectTransform.anchoredPosition = new Vector2(m_Initial.x, m_Initial.y + m_Offset);
    }

    public void Show(string text, float delay = 5, Sprite iconSprite = null)
    {
        m_RectTransform.anchoredPosition = new Vector2(m_Initial.x, m_Initial.y + m_Offset);
        m_Target = new Vector2(m_Initial.x, m_Initial.y);
        m_IsAnimating = true;
        message.text = text;
        icon.transform.parent.gameObject.SetActive(iconSprite != null);
        // With an icon, the text's left inset becomes the icon holder's width so the text starts
        // past the icon. Without one, it matches the 40 right inset.
        if (iconSprite != null)
        {
            icon.sprite = iconSprite;
            message.GetComponent<RectTransform>().offsetMin = new Vector2(icon.transform.parent.GetComponent<RectTransform>().sizeDelta.x, 0);
        }
        else
        {
            message.GetComponent<RectTransform>().offsetMin = new Vector2(TEXT_OFFSET, 0);
        }
        message.GetComponent<RectTransform>().offsetMax = new Vector2(-TEXT_OFFSET, 0);
        // Cancels a Hide still pending from an earlier Show, so the new message gets its full
        // delay. A delay of zero or less keeps it shown until Hide or Reset.
        CancelInvoke();
        if (delay > 0)
        {
            Invoke("Hide", delay);
        }
    }

    public void Hide()
    {
        m_Target = new Vector2(m_Initial.x, m_Initial.y + m_Offset);
        m_IsAnimating = true;
    }

    void FixedUpdate()
    {
        if (PauseScreenController.isPaused)
        {
            return;
        }

        if (m_IsAnimating)
        {
            // Covers 5% of the remaining gap per fixed step and snaps to the target once closer
            // than 0.1 units.
            m_RectTransform.anchoredPosition = Vector2.Lerp(m_RectTransform.anchoredPosition, m_Target, 0.05f);
            if ((m_RectTransform.anchoredPosition - m_Target).sqrMagnitude < 0.01f)
            {
                m_IsAnimating = false;
                m_RectTransform.anchoredPosition = m_Target;
            }
        }
    }

    public void Reset()
    {
        // Builds the cached transform and positions if Reset runs before Awake.
        if (m_RectTransform == null)
        {
            Awake();
        }
        m_IsAnimating = false;
        m_Target = new Vector2(m_Initial.x, m_Initial.y + m_Offset);
        m_RectTransform.anchoredPosition = m_Target;
        CancelInvoke();
    }
}
