/*
 * Fades an Image's alpha from the from value toward the to value, starting over each time the
 * object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeIn : MonoBehaviour {

	public float from = 0;
	public float to = 0.5f;
	float alpha = 0;
	Image image;

	void OnEnable(){
		image = GetComponent<Image>();
		image.color = new Color (image.color.r, image.color.g, image.color.b, from);
		alpha = from;
	}

	void Update () {
		if(Mathf.Abs ( from - to) > 0.02f){
			// Moves a tenth of the remaining gap per frame, so going from 0 to 0.5 gives 0.05,
			// then 0.095.
			alpha += (to - alpha) / 10f;
			image.color = new Color (image.color.r, image.color.g, image.color.b, alpha);
		}
	}
}
