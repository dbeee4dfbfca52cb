/*
 * Main menu screen. Appearing stops any running game and clears screen navigation. The play
 * buttons store an offline or online match setup and open the pause screen and then the game
 * screen.
 */
using UnityEngine;

public class StartMenuController : IScreenController {
	public override void OnAppears()
	{
		GameScreenController.instance.StopGame();
		MenuController.instance.ClearStack();
	}

	public override void OnDissappears()
	{
		
	}

	public void ButtonShop()
	{
		// Sets the shop's static part type to Engine before opening the shop menu.
		ShopScreenController.type = ShopItemDescription.PlanePartType.Engine;
		MenuController.instance.GoToScreen(typeof(ShopScreenMenuController));
	}

	public void ButtonPlayOffline()
	{
		MatchInfo info = new MatchInfo()
			.Default ()
			.SetConnectionType (MatchInfo.ConnectionType.Offline);
		GameScreenController.instance.SetMatchInfo (info);
		// The pause screen is visited first so that the game screen is the one shown last.
		MenuController.instance.GoToScreen(typeof(PauseScreenController));
		MenuController.instance.GoToScreen(typeof(GameScreenController));
	}

	public void ButtonPlayOnline()
	{
		MatchInfo info = new MatchInfo()
			.Default ()
			.SetConnectionType (MatchInfo.ConnectionType.Online);
		GameScreenController.instance.SetMatchInfo (info);
		MenuController.instance.GoToScreen(typeof(PauseScreenController));
		MenuController.instance.GoToScreen(typeof(GameScreenController));
	}

	public void ButtonMoreGames()
	{
		Application.OpenURL("market://search?q=pub:CyteTix");
	}
}
