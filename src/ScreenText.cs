/*
 * Pools short floating labels under the game screen's screenTexts object. Show reuses the first
 * inactive label or instantiates one from the UI/ScreenText prefab. Activation triggers OnEnable,
 * which starts a fade-and-rise coroutine and schedules a hide after two seconds; disabling cancels
 * both. PrepareTexts resets the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScreenText : MonoBehaviour
{
    /// <summary>
    /// Shared by every label; entries destroyed elsewhere compare equal to null and are skipped.
    /// </summary>
    private static List<ScreenText> texts = new List<ScreenText>();

    /// <summary>
    /// Anchored position every label starts from, 100 units below its anchor.
    /// </summary>
    private Vector3 m_StartPos = new Vector3(0, -100, 0);

    private Text m_Label;
    private RectTransform m_RectTransform;

    private Color m_BaseColor;


    public static void Show(string text, Color color, Vector3 worldCoordinates)
    {
        for (int i = 0; i < texts.Count; i++)
        {
            if (texts[i] != null && !texts[i].gameObject.activeSelf)
            {
                texts[i].ShowText(text, color, worldCoordinates);
                return;
            }
        }

        GameObject textObject = Instantiate(Resources.Load<GameObject>("UI/ScreenText"));
        textObject.transform.SetParent(GameScreenController.instance.screenTexts.transform);
        texts.Add(textObject.GetComponent<ScreenText>());
        // ShowText activates the new label, which starts its fade through OnEnable.
        texts[texts.Count - 1].ShowText(text, color, worldCoordinates);
    }

    public static void HideAll()
    {
        for (int i = 0; i < texts.Count; i++)
        {
            if (texts[i] != null)
            {
                texts[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Destroys the earlier labels' GameObjects and empties the list before one new label is made.
    /// </summary>
    public static void PrepareTexts()
    {
        texts.ForEach(child => Destroy(child.gameObject));
        texts.Clear();
        GameObject textObject = Instantiate(Resources.Load<GameObject>("UI/ScreenText"));
        textObject.SetActive(false);
        textObject.transform.SetParent(GameScreenController.instance.screenTexts.transform);
        texts.Add(textObject.GetComponent<ScreenText>());
    }

    private void ShowText(string text, Color color, Vector3 worldCoordinates)
    {
        m_Label = GetComponent<Text>();
        m_Label.color = color;
        m_BaseColor = color;

        m_Label.text = text;

        m_RectTransform = GetComponent<RectTransform>();
        m_RectTransform.anchoredPosition = m_StartPos;

        gameObject.SetActive(true);
    }

    private void HideComplete()
    {
        gameObject.SetActive(false);
    }

    private IEnumerator Hide()
    {
        // Covers the coroutine running before ShowText has cached the components.
        if (m_Label == null)
        {
            m_Label = GetComponent<Text>();
            m_RectTransform = GetComponent<RectTransform>();
        }

        float delay = 0.04f;
        // y grows 2 units per 0.04-second step: 25 steps, about one second, rising 50 units while
        // alpha falls from 1 to 0.04.
        for (float y = 0; y < 50f; y += 50 * delay)
        {
            m_Label.color = new Color(m_BaseColor.r, m_BaseColor.g, m_BaseColor.b, 1f - (y / 50f));
            m_RectTransform.anchoredPosition = m_StartPos + new Vector3(0f, y);
            yield return new WaitForSeconds(delay);
        }

        StopAllCoroutines();
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        StopAllCoroutines();
        StartCoroutine(Hide());

        CancelInvoke();
        // A second route to hiding, two seconds after enable and later than the coroutine's
        // roughly one-second run.
        Invoke("HideComplete", 2);
    }

    void OnDisable()
    {
        // Cancels the pending hide and fade so a reused label starts fresh on its next enable.
        CancelInvoke();
        StopAllCoroutines();
        gameObject.SetActive(false);
    }
}
