using UnityEngine;

/// <summary>
/// A hint shown step by step until its steps are done; the step reached is kept in PlayerPrefs.
/// </summary>
public class TutorialController : MonoBehaviour
{
	public GameObject[] steps;

	private string Key
	{
		get { return "tutorial_" + name; }
	}

	private int Step
	{
		get { return PlayerPrefs.GetInt(Key, 0); }
	}

	public bool Active
	{
		get { return Step < steps.Length; }
	}

	public void Show()
	{
		gameObject.SetActive(Active);
		for (int i = 0; i < steps.Length; i++)
			steps[i].SetActive(i == Step);
	}

	public void NextStep()
	{
		PlayerPrefs.SetInt(Key, Step + 1);
		PlayerPrefs.Save();
		Show();
	}
}
