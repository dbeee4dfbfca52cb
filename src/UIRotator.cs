using UnityEngine;

/// <summary>
/// Spins a UI element by one degree per frame, so speed follows frame rate.
/// </summary>
public class UIRotator : MonoBehaviour {

	RectTransform m_RectTransform;

	// Use this for initialization
	void Start () {
		m_RectTransform = this.GetComponent<RectTransform> ();
	}
	
	// Update is called once per frame
	void Update () {
		m_RectTransform.Rotate (Vector3.forward, 1f);
	}
}
