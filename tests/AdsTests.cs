using System;
using Dordevel;
using Xunit;

public class AdsTests : GameTest
{
	// A real 2x3 grey PNG, so a loaded image differs from the 1x1 placeholder.
	const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAIAAAADCAAAAACcgYFdAAAAC0lEQVR4nGNggAIAAAkAAftSuKkAAAAASUVORK5CYII=";

	string Send(string method, string arg)
	{
		return Run("send UnityDordevelSDKPlugin " + method + " " + arg);
	}

	[Fact] // Each opening of the menu shows one ad: AdMob before the SDK's ad loads, then the SDK's, whose close reaches MessageHandler.
	public void EachOpeningOfTheMenuShowsAnAd()
	{
		int closed = 0;
		Action onClosed = () => closed++;
		DordevelAds.AdClosed += onClosed;
		try
		{
			string log = Start() + Run("wait 1");
			Assert.Contains("Ad service: loading an ad", log);
			Assert.Matches("interstitial menu shown and closed\\s+Mobile ads stand-in: interstitial menu loaded", log);
			Assert.DoesNotContain("Ad service: showing ad", log);

			log = Run("tap MenuScreenController.ButtonPlayOffline", "wait 1", "tap GameScreenController.Pause", "tap PauseScreenController.GoMenu", "wait 1");
			Assert.Contains("Ad service: showing ad 1", log);
			Assert.Contains("Ad service: ad closed", log);
			Assert.Equal(1, closed);

			log = Run("tap MenuScreenController.ButtonMissions", "key Escape", "wait 1");
			Assert.Contains("Analytics: window {type=MenuScreenController}", log);
			Assert.Contains("Ad service: showing ad 2", log);
			Assert.Equal(2, closed);
			Assert.DoesNotContain("Unhandled message", log);
			Assert.DoesNotContain("interstitial menu shown", log);
		}
		finally
		{
			DordevelAds.AdClosed -= onClosed;
		}
	}

	[Fact] // Button data: stored with its text and decoded image; not JSON, a missing key or an undecodable image are logged.
	public void ButtonReceiverStoresOnlyCompleteButtonData()
	{
		Start();
		DordevelAds.seeAlsoButton = null;

		Assert.Contains("Error decode json", Send("ButtonReceiver", "not json"));
		Assert.Contains("ButtonImage Parse Error", Send("ButtonReceiver", "{\"text\":\"More\"}"));
		Assert.Contains("ButtonText Parse Error", Send("ButtonReceiver", "{\"image\":\"" + Png + "\"}"));
		Assert.Null(DordevelAds.seeAlsoButton);

		int loaded = 0;
		Action onLoaded = () => loaded++;
		DordevelAds.ButtonLoaded += onLoaded;
		try
		{
			string log = Send("ButtonReceiver", "{\"text\":\"More\",\"image\":\"" + Png + "\"}");
			Assert.DoesNotContain("Error", log);
			Assert.Equal(1, loaded);
			Assert.Equal("More", DordevelAds.seeAlsoButton.Text);
			Assert.Equal((2, 3), (DordevelAds.seeAlsoButton.Texture.width, DordevelAds.seeAlsoButton.Texture.height));

			log = Send("ButtonReceiver", "{\"text\":\"Other\",\"image\":\"" + Convert.ToBase64String(new byte[32]) + "\"}");
			Assert.Contains("ButtonImage Load Error", log);
			Assert.Equal("Other", DordevelAds.seeAlsoButton.Text);
			Assert.Equal(2, loaded);
		}
		finally
		{
			DordevelAds.ButtonLoaded -= onLoaded;
		}
	}

	[Fact] // A push from the SDK raises PushReceived with its text; an unknown SDK message is logged as unhandled.
	public void PushReachesListenersAndUnknownMessagesAreLogged()
	{
		Start();
		string pushed = null;
		Action<string> onPush = s => pushed = s;
		DordevelAds.PushReceived += onPush;
		try
		{
			Send("PushReceiver", "hello");
			Assert.Equal("hello", pushed);
		}
		finally
		{
			DordevelAds.PushReceived -= onPush;
		}
		Assert.Contains("Unhandled message : ad_opened", Send("MessageHandler", "ad_opened"));
	}
}
