/*
 * Shows one shared modal popup with a title, a text and up to two buttons, configured through
 * PopupBuilder. Popup.Show finds the popup in the scene or loads it from Resources, fills or hides
 * each part from the builder, and stores the builder statically. ButtonClick later reads that
 * stored builder to decide whether to hide and which callback to run. The popup object survives
 * scene loads and starts hidden.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Dordevel.UI
{
    public class Popup : MonoBehaviour
    {
        public ButtonWithIcon button1;
        public ButtonWithIcon button2;
        public GameObject panel;
        public GameObject closeButton;
        public Text title, text;

        /// <summary>
        /// The single popup used by Show, Hide, IsVisible and GeneratePopup; GeneratePopup fills it
        /// on first use.
        /// </summary>
        private static Popup instance;
        /// <summary>
        /// The first button's x position as laid out in the prefab, read once. float.MaxValue marks
        /// it as not yet read.
        /// </summary>
        static float origOffset = float.MaxValue;
        /// <summary>
        /// Builder of the popup shown last, kept by reference, so changes made to it after Show
        /// still affect ButtonClick.
        /// </summary>
        private static PopupBuilder popupBuilder;

        private void Awake()
        {
            // Runs before Hide so the static instance is set and the first button's position is
            // read while the layout is untouched.
            GeneratePopup();
            Hide();
            DontDestroyOnLoad(this.gameObject);
        }

        public static void Show(PopupBuilder popupBuilder)
        {
            Popup.popupBuilder = popupBuilder;
            GeneratePopup();
            // A null title or text hides that line instead of showing empty text.
            if (popupBuilder.title == null)
            {
                instance.title.gameObject.SetActive(false);
            } else
            {
                instance.title.gameObject.SetActive(true);
                instance.title.text = popupBuilder.title;
            }
            if (popupBuilder.text == null)
            {
                instance.text.gameObject.SetActive(false);
            }
            else
            {
                instance.text.gameObject.SetActive(true);
                instance.text.text = popupBuilder.text;
            }

            if (popupBuilder.button1 == null)
            {
                instance.button1.gameObject.SetActive(false);
            } else
            {
                instance.button1.gameObject.SetActive(true);
                instance.button1.SetText(popupBuilder.button1.label, popupBuilder.button1.valueColor, popupBuilder.button1.icon, popupBuilder.button1.value);
            }

            // With one button, the close button is always shown, and the first button gets a
            // centred pivot and moves left by half the panel width from its anchor.
            if (popupBuilder.button2 == null)
            {
                instance.button2.gameObject.SetActive(false);
                instance.closeButton.gameObject.SetActive(true);
                // first one is in the center
                instance.button1.GetComponent<RectTransform>().pivot = new Vector2(0.5f, instance.button1.GetComponent<RectTransform>().pivot.y);
                instance.button1.GetComponent<RectTransform>().anchoredPosition = new Vector2(-instance.panel.GetComponent<RectTransform>().rect.width / 2, instance.button1.GetComponent<RectTransform>().anchoredPosition.y);
            } else
            {
                instance.button2.gameObject.SetActive(true);
                // With two buttons, the close button follows the builder, and the first button's
                // right edge goes back to the prefab x in origOffset, undoing a layout left by a
                // one-button popup.
                instance.closeButton.gameObject.SetActive(popupBuilder.closeButtonEnabled);
                instance.button2.SetText(popupBuilder.button2.label, popupBuilder.button2.valueColor, popupBuilder.button2.icon, popupBuilder.button2.value);
                // buttons occupies left and right
                instance.button1.GetComponent<RectTransform>().pivot = new Vector2(1f, instance.button1.GetComponent<RectTransform>().pivot.y);
                instance.button1.GetComponent<RectTransform>().anchoredPosition = new Vector2(origOffset, instance.button1.GetComponent<RectTransform>().anchoredPosition.y);
            }

            instance.gameObject.SetActive(true);
        }

        public static bool IsVisible()
        {
            // True only while the instance exists and its own active flag is set; a parent's
            // active state is not checked.
            if (instance != null && instance.gameObject.activeSelf)
            {
                return true;
            }
            return false;
        }

        public static void GeneratePopup()
        {
            // Looks for a popup already in the loaded scene before loading the UI/Popup prefab, so
            // a scene copy takes precedence.
            if (instance == null)
            {
                instance = FindObjectOfType<Popup>();
                if (instance == null)
                {
                    GameObject popup = Instantiate(Resources.Load("UI/Popup") as GameObject);
                    instance = popup.GetComponent<Popup>();
                }
            }
            // Read once, on first use, while button1 still has its prefab position. Later calls
            // keep that value even after Show has moved the button.
            if (origOffset == float.MaxValue)
            {
                origOffset = instance.button1.GetComponent<RectTransform>().anchoredPosition.x;
            }
        }

        public void ButtonClick(int id)
        {
            // Reads the builder stored by the latest Show, so Show must have run first. Ids 1 and
            // 2 are the two buttons, 3 is a close that also needs background closing allowed, and
            // any other id is the close button.
            SoundManager.Play("click", false, true);
            switch (id)
            {
                case 1:
                    // A button without a callback neither runs anything nor hides the popup. The
                    // popup hides before the callback runs, so the callback may show another one.
                    if (popupBuilder.button1 != null)
                    {
                        if (popupBuilder.button1.callback != null)
                        {
                            Hide();
                            popupBuilder.button1.callback();
                        }
                    }
                    break;
                case 2:
                    if (popupBuilder.button2 != null)
                    {
                        if (popupBuilder.button2.callback != null)
                        {
                            Hide();
                            popupBuilder.button2.callback();
                        }
                    }
                    break;
                case 3:
                    // Closing counts only when there is one button or the close button is enabled,
                    // and id 3 also needs canBackgroundClose, which starts on. After hiding, the
                    // close callback runs only if SetCloseButton was called.
                    if (popupBuilder.button2 == null || popupBuilder.closeButtonEnabled)
                    {
                        if (popupBuilder.canBackgroundClose) { 
                            Hide();
                            if (popupBuilder.buttonClose != null)
                            {
                                if (popupBuilder.buttonClose.callback != null)
                                {
                                    popupBuilder.buttonClose.callback();
                                }
                            }
                        }
                    }
                    break;
                // Any other id is the close button, which hides, then runs the close callback if
                // set.
                default:
                    if (popupBuilder.button2 == null || popupBuilder.closeButtonEnabled)
                    {
                        Hide();
                        if (popupBuilder.buttonClose != null)
                        {
                            if (popupBuilder.buttonClose.callback != null)
                            {
                                popupBuilder.buttonClose.callback();
                            }
                        }
                    }
                    break;
            }
        }

        public static void Hide()
        {
            if (instance != null)
            {
                instance.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Collects popup content through chained setters and passes it to Popup.Show. Unset parts stay
    /// null and are hidden. Background closing starts allowed and the close button starts disabled.
    /// </summary>
    public class PopupBuilder
    {
        public class ButtonInfo
        {
            public string label;
            public string value;
            public Sprite icon;
            public Action callback;
            public Color valueColor;
        }

        public string text { get; private set; }
        public string title { get; private set; }
        public ButtonInfo button1 { get; private set; }
        public ButtonInfo button2 { get; private set; }
        public ButtonInfo buttonClose { get; private set; }
        public bool closeButtonEnabled { get; private set; }
        public bool canBackgroundClose { get; private set; }
        /// <summary>
        /// Colour given to every new button's value, until a Set...ValueColor call overrides it.
        /// </summary>
        private Color defaultValueColor = new Color(0.341f, 0.212f, 0.149f);

        private PopupBuilder()
        {
            text = null;
            title = null;
            button1 = null;
            button2 = null;
            closeButtonEnabled = false;
            canBackgroundClose = true;
        }

        public static PopupBuilder Create()
        {
            return new PopupBuilder();
        }

        public PopupBuilder SetText(string text)
        {
            this.text = text;
            return this;
        }

        public PopupBuilder SetTitle(string title)
        {
            this.title = title;
            return this;
        }

        /// <summary>
        /// Each call replaces the whole ButtonInfo, so a colour set earlier is lost; set the colour
        /// after the button.
        /// </summary>
        public PopupBuilder SetFirstButton(string label, Action callback = null, Sprite icon = null, string value = null)
        {
            this.button1 = new ButtonInfo();
            this.button1.label = label;
            this.button1.callback = callback;
            this.button1.icon = icon;
            this.button1.value = value;
            this.button1.valueColor = defaultValueColor;
            return this;
        }

        /// <summary>
        /// Must follow SetFirstButton, since it writes into the ButtonInfo that call creates.
        /// </summary>
        public PopupBuilder SetFirstButtonValueColor(Color cl)
        {
            this.button1.valueColor = cl;
            return this;
        }

        public PopupBuilder SetSecondButton(string label, Action callback = null, Sprite icon = null, string value = null)
        {
            this.button2 = new ButtonInfo();
            this.button2.label = label;
            this.button2.callback = callback;
            this.button2.icon = icon;
            this.button2.value = value;
            this.button2.valueColor = defaultValueColor;
            return this;
        }

        public PopupBuilder SetSecondButtonValueColor(Color cl)
        {
            this.button2.valueColor = cl;
            return this;
        }

        /// <summary>
        /// Also creates the close ButtonInfo that ButtonClick checks before running a close
        /// callback.
        /// </summary>
        public PopupBuilder SetCloseButton(bool isEnabled = true, Action callback = null)
        {
            this.closeButtonEnabled = isEnabled;
            this.buttonClose = new ButtonInfo();
            this.buttonClose.callback = callback;
            return this;
        }

        public PopupBuilder SetCanBackgroundClose(bool canClose = true)
        {
            this.canBackgroundClose = canClose;
            return this;
        }

        public void Show()
        {
            Popup.Show(this);
        }
    }
}
