using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class CoinShopTests : GameTest
{
	readonly ITestOutputHelper o;
	public CoinShopTests(ITestOutputHelper o) { this.o = o; }
	string Stack() => string.Join(",", (List<int>)typeof(MenuController).GetField("screenStack", BindingFlags.NonPublic|BindingFlags.Instance).GetValue(MenuController.instance)) + " cur=" + MenuController.instance.currentScreen;
	[Fact]
	public void Debug1()
	{
		Start();
		o.WriteLine(Stack());
		Run("wait 3");
		o.WriteLine(Stack());
		Run("tap MenuScreenController.ButtonShop");
		o.WriteLine(Stack());
		o.WriteLine(Run("key Escape"));
		o.WriteLine(Stack());
	}
}
