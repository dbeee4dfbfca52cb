/*
 * Opens the coin shop with the current coin count and offer list; Back returns to screen 0 while a
 * game is running and to screen 1 otherwise.
 */
using UnityEngine;

public class ShopMoneyScreenController : IScreenController
{
	public Counter coins;
	public ShopMoneyListController shopList;

	public override void OnAppears()
	{
		coins.ForceSetNumber(PlayerInfo.Get(PlayerInfo.Param.Coins));
		shopList.Init(Purchases.list, this);
	}

	public override void OnDissappears ()
	{
	}

	public void Back()
	{
		if(GameController.instance != null && GameController.instance.GameOn)
		{
			MenuController.instance.GoToScreen(0);
		}
		else
		{
			MenuController.instance.GoToScreen(1);
		}
	}
}
