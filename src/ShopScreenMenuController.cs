/*
 * Shop entry menu that starts menu music, stops fight music and opens the plane or coin shop.
 */
using UnityEngine;

public class ShopScreenMenuController : IScreenController {
	public override void OnAppears()
	{
		SoundManager.Play("menu_music", true);
		SoundManager.Stop("fight_music");
	}

	public override void OnDissappears()
	{
		
	}

	public void ButtonPlanes()
	{
		MenuController.instance.GoToScreen(typeof(ShopScreenController));
	}

	public void ButtonCoins()
	{
		MenuController.instance.GoToScreen(typeof(ShopMoneyScreenController));
	}
}
