/*
 * Modal wait overlay showing an uppercased localized message. When a callback is given, a cancel
 * button appears; Cancel invokes the callback and then hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaitPanel : MonoBehaviour {

	public Text MessageText;
	public Button CancelButton;

	System.Action _cancelAction;

	/// <summary>
	/// The default message is used as a localization key like any other.
	/// </summary>
	public void Show(string message = "Please wait...", System.Action onCancel = null)
	{
		MessageText.text = Localizator.s( message ).ToUpper( );
		if (onCancel != null)
		{
			_cancelAction = onCancel;
			CancelButton.gameObject.SetActive(true);
		}
		else
		{
			CancelButton.gameObject.SetActive(false);
		}
		this.gameObject.SetActive(true);
	}

	public void Cancel()
	{
		if (_cancelAction != null)
		{
			_cancelAction.Invoke();
		}
		Hide();
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}
}
