using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a number in the Text on its object; a new number is counted up (or down) to over a short time.
/// </summary>
public class Counter : MonoBehaviour
{
	public float duration = 0.5f;

	private long m_Number;
	private float m_Shown;
	private float m_Speed;
	private System.Func<long, string> m_Formatter;

	public long number
	{
		get { return m_Number; }
		set
		{
			m_Number = value;
			m_Speed = Mathf.Abs(m_Number - m_Shown) / duration;
		}
	}

	public void ForceSetNumber(float value)
	{
		m_Number = (long)value;
		m_Shown = m_Number;
		Show();
	}

	public void SetFormatter(System.Func<long, string> formatter)
	{
		m_Formatter = formatter;
	}

	void Update()
	{
		if (m_Shown == m_Number)
			return;
		float step = m_Speed * Time.deltaTime;
		m_Shown = Mathf.Abs(m_Number - m_Shown) <= step ? m_Number : m_Shown + Mathf.Sign(m_Number - m_Shown) * step;
		Show();
	}

	private void Show()
	{
		long value = (long)m_Shown;
		GetComponent<Text>().text = m_Formatter != null ? m_Formatter(value) : value.ToString();
	}
}
