/*
 * Lays out a button's caption, and optionally a value with an icon, each time SetText is called.
 * The first call remembers the caption's starting anchored position, and later calls go back to it
 * when the caption stands alone. With a value, the three parts are placed either in one row
 * (caption, then icon, then value) or with the caption above and the icon and value below, centred
 * in the button either way.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dordevel.UI
{
	public class ButtonWithIcon : MonoBehaviour {

		public bool isVerticalLayout;
		public int paddingBeforeIcon = 15;
		public int paddingAfterIcon = 5;
		public Text label;
		public Text value;
		public Image icon;
		private bool isInited;
		private Vector2 labelPos;

		/// <summary>
		/// Works in 90% of the button's width with a 5% margin on the left. A null icon keeps
		/// whatever sprite the icon already shows.
		/// </summary>
		public void SetText(string label, Color valueColor, Sprite icon = null, string value = null) {
			if (!isInited) {
				labelPos = this.label.GetComponent<RectTransform> ().anchoredPosition;
				isInited = true;
			}
			this.label.text = label;

			float width = this.GetComponent<RectTransform> ().rect.width * 0.9f;
			float dx = this.GetComponent<RectTransform> ().rect.width * 0.05f;
			float height = this.GetComponent<RectTransform> ().rect.height;
			this.label.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width, height);
			// Caption alone: it is centred and given 95% of the width, with the value and icon
			// hidden.
			if (value == null) {
				this.label.GetComponent<RectTransform> ().pivot = new Vector2 (0.5f, 0.5f);
				this.label.GetComponent<RectTransform> ().anchoredPosition = labelPos;
				this.label.alignment = TextAnchor.MiddleCenter;
				this.value.gameObject.SetActive (false);
				this.icon.gameObject.SetActive (false);
				this.label.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width + dx, height);
			} else {
				float iconWidth = this.icon.GetComponent<RectTransform> ().rect.width;
				this.value.gameObject.SetActive (true);
				this.icon.gameObject.SetActive (true);
				this.value.text = value;
				if (icon != null) {
					this.icon.sprite = icon;
				}
                if (!isVerticalLayout)
                {
                    // Row layout: the caption is cut to what is left after the icon, value and
                    // padding. With a 200-wide button, width is 180 and the margin is 10. An icon
                    // of 20, a value of 30 and paddings of 15 and 5 give a value part of 55, so a
                    // 60-wide caption fits under the 110 limit, the row is 130 wide, and it starts
                    // at 35.
                    float fullValueWidth = iconWidth + paddingAfterIcon + this.value.preferredWidth;
                    float labelWidth = this.label.preferredWidth;
                    if (labelWidth > width - fullValueWidth - paddingBeforeIcon)
                    {
                        labelWidth = width - fullValueWidth - paddingBeforeIcon;
                    }
                    this.label.GetComponent<RectTransform>().sizeDelta = new Vector2(labelWidth, height);
                    float fullWidth = labelWidth + fullValueWidth + paddingBeforeIcon;
                    this.label.alignment = TextAnchor.MiddleRight;
                    this.label.GetComponent<RectTransform>().pivot = new Vector2(0, 0.5f);
                    this.label.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0.5f);
                    this.label.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0.5f);
                    // All three parts are pinned to the left edge at mid height, so x is measured
                    // from there. In the example, the caption spans 35 to 95, the icon starts at
                    // 110 and the value at 135, ending at 165 and leaving 35 on each side.
                    this.label.GetComponent<RectTransform>().anchoredPosition = new Vector2((width - fullWidth) / 2 + dx, labelPos.y);
                    this.icon.GetComponent<RectTransform>().pivot = new Vector2(0, 0.5f);
                    this.icon.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0.5f);
                    this.icon.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0.5f);
                    this.icon.GetComponent<RectTransform>().anchoredPosition = new Vector2((width - fullWidth) / 2 + labelWidth + paddingBeforeIcon + dx, this.icon.GetComponent<RectTransform>().anchoredPosition.y);
                    this.value.alignment = TextAnchor.MiddleLeft;
                    this.value.GetComponent<RectTransform>().pivot = new Vector2(0, 0.5f);
                    this.value.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0.5f);
                    this.value.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0.5f);
                    this.value.GetComponent<RectTransform>().anchoredPosition = new Vector2((width - fullWidth) / 2 + labelWidth + paddingBeforeIcon + iconWidth + paddingAfterIcon + dx, this.value.GetComponent<RectTransform>().anchoredPosition.y);
                } else
                {
                    this.label.GetComponent<RectTransform>().anchoredPosition = labelPos;
                    this.label.alignment = TextAnchor.MiddleCenter;
                    this.label.GetComponent<RectTransform>().sizeDelta = new Vector2(width + dx, height);

                    // Stacked layout: the caption's bottom edge sits on the button's middle line
                    // with its text pushed to the bottom, so it fills the upper half.
                    this.label.alignment = TextAnchor.LowerCenter;
                    this.label.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0);
                    this.label.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
                    this.label.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
                    this.label.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

                    float fullWidth = paddingAfterIcon + iconWidth + this.value.preferredWidth;
                    float iconHeight = this.icon.GetComponent<RectTransform>().rect.height;
                    // The icon's top-left corner is set on the middle line so the icon hangs below
                    // it. The value is lowered by half the icon height to line up with the icon's
                    // centre.
                    this.icon.GetComponent<RectTransform>().pivot = new Vector2(0, 1);
                    this.icon.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0.5f);
                    this.icon.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0.5f);
                    this.icon.GetComponent<RectTransform>().anchoredPosition = new Vector2((width - fullWidth) / 2 + dx, 0);
                    this.value.alignment = TextAnchor.MiddleLeft;
                    this.value.GetComponent<RectTransform>().pivot = new Vector2(0, 0.5f);
                    this.value.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0.5f);
                    this.value.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0.5f);
                    this.value.GetComponent<RectTransform>().anchoredPosition = new Vector2((width - fullWidth) / 2 + iconWidth + paddingAfterIcon + dx, -iconHeight/2);
                }
            }
		}
	}
}
