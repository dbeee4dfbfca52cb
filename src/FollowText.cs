/*
 * Keeps an icon's RectTransform beside a Text element, on its right or left with a fixed spacing,
 * using the text's preferred width and alignment. Start caches the text's transform and original
 * position, then places the icon. Update repositions it whenever the preferred width changes, and
 * the context menu entry lets the editor call SetIcon directly. Optionally the text is shifted by
 * half the icon width so text and icon sit centered together.
 */
using UnityEngine;
using UnityEngine.UI;

public class FollowText : MonoBehaviour {

    public int spacing = 5;
    public Side side;

    public bool moveTextToCenter;

    [SerializeField]
    Text text;

    RectTransform textRT;
    RectTransform RT;
    Image image;

    float m_TextWidth;
    /// <summary>
    /// Stores the original text position so moveTextToCenter offsets from the same base each time
    /// instead of accumulating.
    /// </summary>
    Vector2 m_TextAnchoredPostion;

    void Start() {
        if (text != null) {
            textRT = text.GetComponent<RectTransform>();

            m_TextAnchoredPostion = new Vector2(textRT.anchoredPosition.x, textRT.anchoredPosition.y);

            RT = GetComponent<RectTransform>();
            SetIcon();
        }
    }

    void Update() {
        // Comparing against the cached width means only changes to the text's layout width trigger
        // a reposition.
        if (text != null && m_TextWidth != text.preferredWidth) {
            SetIcon();
        }
    }

    [ContextMenu("Update Icon Position")]
    void SetIcon() {
        // When SetIcon is called from the context menu before Start has run, this fills the cache
        // first.
        if (textRT == null) {
            Start();
        }
        var rect = textRT.rect;
        // A zero-width rect returns before m_TextWidth is updated, so Update retries on the next
        // frame.
        if (rect.width == 0f) {
            return;
        }
        m_TextWidth = text.preferredWidth;
        if (side == Side.Right) {
            
            if (moveTextToCenter) {
                textRT.anchoredPosition = new Vector2(m_TextAnchoredPostion.x - RT.sizeDelta.x / 2, m_TextAnchoredPostion.y);
            }
            // Pivot 0 puts the icon's left edge at the computed x; pivot 1 on the Left side puts
            // its right edge there.
            RT.pivot = new Vector2(0, RT.pivot.y);
            if (text.alignment == TextAnchor.MiddleCenter ||
                text.alignment == TextAnchor.LowerCenter ||
                text.alignment == TextAnchor.UpperCenter) {
                // With rect width 200, text pivot 0.5, preferred width 80, spacing 5 and text x 0,
                // the icon's left edge lands at 100 + 40 + 5 = 145.
                RT.anchoredPosition =
                    new Vector2(
                        textRT.rect.width * (1 - textRT.pivot.x) + m_TextWidth / 2 + spacing + textRT.anchoredPosition.x,
                        RT.anchoredPosition.y);
            }
            if (text.alignment == TextAnchor.MiddleLeft ||
                text.alignment == TextAnchor.LowerLeft ||
                text.alignment == TextAnchor.UpperLeft) {
                // A preferred width of 80 and spacing of 5 put the icon 85 units past the text's
                // x.
                RT.anchoredPosition = new Vector2(m_TextWidth + spacing+ textRT.anchoredPosition.x , RT.anchoredPosition.y);
            }
        } else if (side == Side.Left) {
            if (moveTextToCenter) {
                textRT.anchoredPosition = new Vector2(m_TextAnchoredPostion.x + RT.sizeDelta.x / 2, m_TextAnchoredPostion.y);
            }
            RT.pivot = new Vector2(1, RT.pivot.y);
            if (text.alignment == TextAnchor.MiddleCenter ||
                text.alignment == TextAnchor.LowerCenter ||
                text.alignment == TextAnchor.UpperCenter) {
                RT.anchoredPosition = new Vector2(textRT.rect.width * textRT.pivot.x - m_TextWidth / 2 - spacing+ textRT.anchoredPosition.x, RT.anchoredPosition.y);
            }
            if (text.alignment == TextAnchor.MiddleLeft ||
                text.alignment == TextAnchor.LowerLeft ||
                text.alignment == TextAnchor.UpperLeft) {
                RT.anchoredPosition = new Vector2(spacing + textRT.anchoredPosition.x, RT.anchoredPosition.y);
            }
            if (text.alignment == TextAnchor.MiddleRight ||
                text.alignment == TextAnchor.LowerRight ||
                text.alignment == TextAnchor.UpperRight) {
                // The offset is negated, then the text's own x is added.
                RT.anchoredPosition = new Vector2(-(m_TextWidth + spacing) + textRT.anchoredPosition.x, RT.anchoredPosition.y);
            }
        }
    }

    public enum Side {
        Right,
        Left
    }
}
