/*
 * Picks the Russian or the other-language sprite for a UI Image once in Awake, based on the system
 * language.
 */
using UnityEngine;

public class LocalizeImage : MonoBehaviour {
	public Sprite engSprite;
	public Sprite ruSprite;

	void Awake( )
	{
		if(Localizator.GetLanguage() == SystemLanguage.Russian)
		{
			GetComponent<UnityEngine.UI.Image>( ).sprite = ruSprite;
		}
		else
		{
			GetComponent<UnityEngine.UI.Image>( ).sprite = engSprite;
		}
	}
}
