using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;
using Dordevel.Advertisement;
using static Build;

/// <summary>
/// The scenes, built in code: the loading screen, and Game with every object that the scripts look up
/// or bind, named after the field that holds it.
/// </summary>
static class GameScene
{
	/// <summary>
	/// Builds the loading screen, whose loadingBar is the only field SceneLoading gets bound here.
	/// </summary>
	public static void Loading()
	{
		var loading = Ui("Canvas", null).AddComponent<SceneLoading>();
		Label("title", loading.transform, "loading", LocalizeText.Style.Uppercase);
		loading.loadingBar = Img("loadingBar", loading.transform, "loading_bar");
	}

	public static void Game()
	{
		Obj("DordevelAds", null, typeof(DordevelAds));
		Obj("Advertisments", null, typeof(AdmobAdvertisments), typeof(UnityAdvertisments));
		Obj("Purchaser", null, typeof(Purchaser));
		MainCamera();
		Maps();

		GameObject controllers = Obj("GameController", null);
		var game = controllers.AddComponent<GameController>();
		var online = controllers.AddComponent<OnlineController>();
		var offline = controllers.AddComponent<OfflineController>();
		var emulator = controllers.AddComponent<OfflineServerEmulator>();
		var bots = controllers.AddComponent<BotController>();
		var control = controllers.AddComponent<PlayerPlaneControl>();
		game.OnlineController = online;
		game.OfflineController = offline;
		game.PlayerPlaneControl = control;
		// Every controller sits on one object and is linked by hand, so each cross-reference must
		// be set here before any of them runs.
		online.GameController = offline.GameController = game;
		offline.ServerEmulator = bots.ServerEmulator = emulator;
		offline.BotController = bots;
		// GAME_SERVER must look like "host:port", for example "example.org:7777" giving host
		// "example.org" and port 7777.
		string server = Environment.GetEnvironmentVariable("GAME_SERVER");
		if (!string.IsNullOrEmpty(server))
		{
			// The split is at the last colon, so earlier colons stay in the host. A value with no
			// colon makes Substring throw, and a non-numeric port makes int.Parse throw.
			Set(online, "serverHost", server.Substring(0, server.LastIndexOf(':')));
			Set(online, "serverPort", int.Parse(server.Substring(server.LastIndexOf(':') + 1)));
		}

		var planes = Obj("PlaneFactory", null).AddComponent<PlaneFactory>();
		planes.PlanesParent = planes.transform;
		Obj("WeaponFactory", null, typeof(WeaponFactory));
		Obj("ExplosionManager", null, typeof(ExplosionManager));
		Obj("FPSDisplay", null, typeof(FPSDisplay));

		// The menu canvas is created after the factories, so everything above already exists when
		// its screens are built.
		var menu = Ui("Canvas", null).AddComponent<MenuController>();
		Transform canvas = menu.transform;
		GameScreenController gameScreen = GameScreen(canvas, control);
		MenuScreenController menuScreen = MenuScreen(canvas);
		// Order in this array is the order MenuController receives its screens; the two menu-only
		// controllers are created switched off here, with no content of their own.
		menu.screens = new IScreenController[] {
			gameScreen, menuScreen, PauseScreen(canvas), ResultsScreen(canvas), MissionsScreen(canvas), ShopScreen(canvas),
			ShopMoneyScreen(canvas), Off(Ui<ShopScreenMenuController>("ShopScreenMenu", canvas)), Off(Ui<StartMenuController>("StartMenu", canvas))
		};
		// The game screen, not the menu, is the screen shown first.
		menu.firstScreen = gameScreen;

		// One daily bonus window is shared by the game screen, the menu screen, the timer and the
		// message.
		DailyBonusController bonus = DailyBonusWindow(canvas);
		gameScreen.dailyBonusWindow = bonus.gameObject;
		menuScreen.dailyBonusWindow = bonus;
		// The true argument also finds the timer on inactive objects, so this works while the menu
		// screen is switched off.
		menuScreen.GetComponentInChildren<DailyBonusTimer>(true).DailyBonusController = bonus;
		var message = Ui<DailyBonusMessageController>("DailyBonusMessage", canvas);
		message.window = bonus;
		bonus.dailyBonusMessageController = message;
		message.panel = Ui<DailyBonusMessagePanel>("panel", message.transform);
		message.panel.gameObject.AddComponent<Animator>();
		Label("text", message.panel.transform, "daily_bonus_ready");

		menu.aimMessage = Ui<AimMessageController>("AimMessage", canvas);
		Size(menu.aimMessage, 800, 80);
		Size(Ui("iconHolder", menu.aimMessage.transform).transform, 80, 80);
		// GetChild(0) is the iconHolder made on the line above, so that line must stay the first
		// child added to aimMessage.
		menu.aimMessage.icon = Img("icon", menu.aimMessage.transform.GetChild(0));
		menu.aimMessage.message = Label("message", menu.aimMessage.transform);

		var wait = Off(Ui<WaitPanel>("WaitPanel", canvas));
		Img("shade", wait.transform, "shade").gameObject.AddComponent<FadeIn>();
		Img("spinner", wait.transform, "spinner").gameObject.AddComponent<UIRotator>();
		wait.MessageText = Label("MessageText", wait.transform);
		wait.CancelButton = Btn("Cancel", wait.transform, "cancel");
		// Online and offline play share this single wait panel.
		online.WaitPanel = offline.WaitPanel = wait;
	}

	static void MainCamera()
	{
		var cam = Obj("Main Camera", null).AddComponent<Camera>();
		// At z = -10 the camera sits in front of sprites at z = 0. A size of 5 gives a view 10
		// units tall, as GetBounds computes it.
		cam.transform.position = new Vector3(0f, 0f, -10f);
		cam.orthographicSize = 5f;
		cam.gameObject.AddComponent<CameraController>().cam = cam;
	}

	/// <summary>Two maps a little larger than the emulator's world, each with parallax layers as wide as the map.</summary>
	static void Maps()
	{
		var maps = Obj("MapController", null).AddComponent<MapController>();
		// Theme names also prefix the sprite names, for example "sea_clouds".
		maps.maps = new[] { "field", "sea" }.Select(theme => {
			var map = Off(Obj(theme, maps.transform).AddComponent<MapInfo>());
			// The map spans x from -14 to 14 and y from -5.5 to 8.5.
			map.bounds = new Rect(-14f, -5.5f, 28f, 14f);
			foreach (var layer in new[] { ("sky", 10f), ("hills", 4f), ("clouds", 2f) })
			{
				// At 100 pixels per unit a 2800 x 1400 rect is 28 x 14 units, matching the map
				// bounds. The pivot is at the centre.
				var sprite = Sprite.Create(null, new Rect(0f, 0f, 2800f, 1400f), new Vector2(0.5f, 0.5f));
				sprite.name = theme + "_" + layer.Item1;
				var go = Obj(layer.Item1, map.transform, typeof(SpriteRenderer));
				go.GetComponent<SpriteRenderer>().sprite = sprite;
				// The child "tile" renders the same sprite as its layer.
				Obj("tile", go.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = sprite;
				// Each layer gets its own farDistance: sky 10, hills 4, clouds 2.
				go.AddComponent<LevelLayerController>().farDistance = layer.Item2;
			}
			return map;
		}).ToArray();
	}

	static GameScreenController GameScreen(Transform canvas, PlayerPlaneControl control)
	{
		var s = Off(Ui<GameScreenController>("GameScreen", canvas));
		Transform t = s.transform;
		s.timer = Label("timer", t);
		s.timer.gameObject.AddComponent<Animator>();
		s.countdownTimer = Off(Label("countdownTimer", t));
		s.countdownTimer.gameObject.AddComponent<Animator>();
		s.healthSlider = Img("healthSlider", t, "health_bar").gameObject.AddComponent<InfoSlider>();
		s.healthSlider.param = MessageBus.Params.playerHealth;
		s.expSlider = Img("expSlider", t, "exp_bar").gameObject.AddComponent<PlayerInfoSlider>();
		s.expSlider.param = PlayerInfo.Param.Experience;
		s.extraShotIcon = Img("extraShotIcon", Ui("extraShot", t).transform);
		s.extraShotLabel = Label("extraShotLabel", t);
		s.weaponIcons = new[] { Art("weapon_machinegun"), Art("weapon_rocket") };
		s.pauseButton = Btn("Pause", t, null, "pause").gameObject;
		s.menuButton = Off(Btn("menuButton", t, "menu").gameObject);
		s.leftPanel = Ui("leftPanel", t);
		s.tapToStart = Off(Label("tapToStart", t, "tap_to_start").gameObject);
		s.syncWindow = Off(Label("syncWindow", t, "sync").gameObject);
		s.startingWindow = Off(Ui("startingWindow", t));
		s.screenTexts = Ui("screenTexts", t);
		s.pointers = Ui("pointers", t).transform;
		// This path is one that Prefabs.Register builds, so Register has to run before this scene
		// is made.
		s.pointerPrefab = Resources.Load<GameObject>("UI/EnemyPointer");

		var circle = Img("circle", t, "joystick_circle");
		circle.gameObject.AddComponent<Fader>();
		// The joystick circle starts at 200, 200.
		circle.transform.position = new Vector3(200f, 200f, 0f);
		s.joystick = Ui<Joystick>("joystick", t);
		s.joystick.circle = circle;
		s.joystick.pointer = Img("pointer", s.joystick.transform, "joystick_pointer");
		s.joystick.pointer.gameObject.AddComponent<Fader>();

		control.FireButton = Img("FireButton", t, "fire").gameObject.AddComponent<HoldButton>();
		var button = control.FireButton.gameObject.AddComponent<ScreenButton>();
		// The fire button is button 1 for ScreenButton.
		button.buttonId = 1;
		button.NormalColor = Color.white;
		button.PressedColor = new Color(0.5f, 0.5f, 0.5f);
		control.LockFire = Ui<LockFire>("LockFire", t);
		control.LockFire.slider = Img("slider", control.LockFire.transform, "lock_slider");
		control.LockFire.LockedPosition = Ui("LockedPosition", control.LockFire.transform);
		// The lock slider has two end points: locked 30 units to the right, unlocked 30 to the
		// left.
		control.LockFire.LockedPosition.transform.localPosition = new Vector3(30f, 0f, 0f);
		control.LockFire.Unlockedposition = Ui("Unlockedposition", control.LockFire.transform);
		control.LockFire.Unlockedposition.transform.localPosition = new Vector3(-30f, 0f, 0f);

		var stat = Ui<MatchStat>("MatchStat", t);
		stat.expand = Img("expand", stat.transform, "expand");
		stat.Arrow = Img("Arrow", stat.expand.transform, "arrow");
		stat.list = (RectTransform)Ui("list", stat.transform).transform;
		// A switched-off row template with name and kills labels, from which the stat list rows
		// are made.
		stat.itemTemplate = Off(Ui("item", stat.transform, typeof(Image)));
		Label("name", stat.itemTemplate.transform);
		Label("kills", stat.itemTemplate.transform);
		stat.BaseTextColor = Color.white;
		stat.PlayerTextColor = Color.yellow;
		stat.KillCollor = Color.red;

		s.enemyInfo = Off(Ui<EnemyInfoController>("enemyInfo", t));
		s.enemyInfo.countdown = Label("countdown", s.enemyInfo.transform);
		s.enemyInfo.nickname = Label("nickname", s.enemyInfo.transform);
		s.enemyInfo.rating = Label("rating", s.enemyInfo.transform);
		s.enemyInfo.wins = Label("wins", s.enemyInfo.transform);
		s.enemyInfo.preview = Preview(s.enemyInfo.transform);

		s.loseWindow = Off(Ui<LoseWindowController>("loseWindow", t));
		Label("title", s.loseWindow.transform, "you_lose", LocalizeText.Style.Uppercase);
		s.loseWindow.rating = Label("rating", s.loseWindow.transform);
		s.loseWindow.games = Label("games", s.loseWindow.transform);
		Btn("ButtonLeaderboard", s.loseWindow.transform, "leaderboard");
		Btn("ButtonNext", s.loseWindow.transform, "next");
		s.winWindow = Off(Ui<WinWindowController>("winWindow", t));
		Label("title", s.winWindow.transform, "you_won", LocalizeText.Style.Uppercase);
		s.winWindow.rating = Label("rating", s.winWindow.transform);
		s.winWindow.games = Label("games", s.winWindow.transform);
		s.winWindow.coins = Label("coins", s.winWindow.transform).gameObject.AddComponent<Counter>();
		s.winWindow.fireworks = Off(Ui<Animator>("fireworks", s.winWindow.transform));
		Btn("ButtonLeaderboard", s.winWindow.transform, "leaderboard");
		Btn("ButtonNext", s.winWindow.transform, "next");

		Img("damage", t, "damage").gameObject.AddComponent<DamageController>();
		s.fader = Off(Img("fader", t, "black"));
		return s;
	}

	static MenuScreenController MenuScreen(Transform canvas)
	{
		var s = Off(Ui<MenuScreenController>("MenuScreen", canvas));
		Transform t = s.transform;
		var logo = Img("logo", t).gameObject.AddComponent<LocalizeImage>();
		logo.engSprite = Art("logo_en");
		logo.ruSprite = Art("logo_ru");
		s.title = Label("title", t, "main_menu", LocalizeText.Style.Uppercase);
		s.nickname = Label("nickname", t);
		Btn("ChangeNickname", t, null, "edit");
		Text coins = Coins(t).GetComponent<Text>();
		Set(Img("coinIcon", t, "coin").gameObject.AddComponent<FollowText>(), "text", coins);
		Label("level", t).gameObject.AddComponent<PlayerInfoLevel>().param = PlayerInfo.Param.Experience;
		s.expSlider = Img("expSlider", t, "exp_bar").gameObject.AddComponent<PlayerInfoSlider>();
		s.expSlider.param = PlayerInfo.Param.Experience;
		s.preview = Preview(t);
		Img("clouds", s.preview.transform, "clouds").gameObject.AddComponent<CloudScrollerPreview>();
		s.PlaneNameTutorial = Ui<TutorialController>("PlaneNameTutorial", t);
		s.PlaneNameTutorial.steps = new[] { Label("nameYourPlane", s.PlaneNameTutorial.transform, "tutorial_nickname").gameObject };

		// This relies on the button's label Text being its first child.
		s.playButtonText = Btn("ButtonPlayOffline", t, "play_offline").transform.GetChild(0).GetComponent<Text>();
		s.buttonOnline = Btn("ButtonPlayOnline", t, "play_online").gameObject;
		Btn("ButtonShop", t, "shop");
		Btn("ButtonMissions", t, "missions");
		Label("timer", Btn("ButtonDailyBonus", t, "daily_bonus").transform).gameObject.AddComponent<DailyBonusTimer>();
		Btn("ShowLeaderboard", t, "leaderboard");
		Btn("Settings", t, "settings");
		Btn("ButtonMoreGames", t, "more_games");

		s.roundResults = Ui("roundResults", t);
		Label("title", s.roundResults.transform, "round_results", LocalizeText.Style.Uppercase);
		s.killsResult = Label("killsResult", s.roundResults.transform);
		s.deathsResult = Label("deathsResult", s.roundResults.transform);
		s.coinsResult = Label("coinsResult", s.roundResults.transform);
		s.ratingResult = Label("ratingResult", s.roundResults.transform);
		s.winsResult = Label("winsResult", s.roundResults.transform);
		s.offerPanel = Off(Label("offerPanel", t, "offer_text").gameObject);

		var input = Off(Ui<InputNickname>("inputPanel", t));
		Label("title", input.transform, "enter_nickname");
		input.input = Ui<InputField>("input", input.transform);
		Btn("SetNickName", input.transform, "ok");
		s.inputPanel = input.gameObject;
		return s;
	}

	static PauseScreenController PauseScreen(Transform canvas)
	{
		var s = Off(Ui<PauseScreenController>("PauseScreen", canvas));
		Transform t = s.transform;
		Label("title", t, "pause", LocalizeText.Style.Uppercase);
		s.missionList = MissionList(t);
		Btn("Continue", t, "continue");
		Btn("Restart", t, "restart");
		Btn("GoMenu", t, "menu");
		s.soundButton_on = Btn("soundButton_on", t, null, "sound_on").gameObject;
		s.soundButton_off = Btn("soundButton_off", t, null, "sound_off").gameObject;
		s.musicButton_on = Btn("musicButton_on", t, null, "music_on").gameObject;
		s.musicButton_off = Btn("musicButton_off", t, null, "music_off").gameObject;
		return s;
	}

	static ResultsScreenController ResultsScreen(Transform canvas)
	{
		var s = Off(Ui<ResultsScreenController>("ResultsScreen", canvas));
		Transform t = s.transform;
		s.TitleWon = Label("TitleWon", t, "you_won", LocalizeText.Style.Uppercase).gameObject;
		s.TitleLose = Label("TitleLose", t, "results", LocalizeText.Style.Uppercase).gameObject;
		s.Lable = Label("Lable", t, "destroyed").gameObject;
		s.destroyedController = Ui<DestroyedController>("destroyed", t);
		s.destroyedController.planes = Label("planes", s.destroyedController.transform).gameObject.AddComponent<Counter>();
		s.destroyedController.bonuses = Label("bonuses", s.destroyedController.transform).gameObject.AddComponent<Counter>();
		s.destroyedController.parts = Label("parts", s.destroyedController.transform).gameObject.AddComponent<Counter>();
		s.missionList = MissionList(t);
		s.progress = Img("progress", t, "exp_bar");
		s.level = Label("level", t);
		s.rank = Label("rank", t);
		Btn("NextButton", t, "next");

		s.levelUp = Off(Ui<ResultLevelUpController>("levelUp", t));
		Label("title", s.levelUp.transform, "level_up", LocalizeText.Style.Uppercase);
		s.levelUp.Level = Label("Level", s.levelUp.transform);
		s.levelUp.Rank = Label("Rank", s.levelUp.transform);
		s.levelUp.m_Scroll = Scroll(s.levelUp.transform);
		Size(s.levelUp.m_Scroll, 600, 200);
		s.levelUp.itemTemplate = Ui("reward", s.levelUp.transform, typeof(Text), typeof(Animator));
		Img("icon", s.levelUp.itemTemplate.transform);
		s.levelUp.coinsSprite = Art("coins");
		return s;
	}

	static MissionsScreenController MissionsScreen(Transform canvas)
	{
		var s = Off(Ui<MissionsScreenController>("MissionsScreen", canvas));
		Label("title", s.transform, "missions", LocalizeText.Style.Uppercase);
		s.missionList = MissionList(s.transform);
		return s;
	}

	static ShopScreenController ShopScreen(Transform canvas)
	{
		var s = Off(Ui<ShopScreenController>("ShopScreen", canvas));
		Transform t = s.transform;
		s.Title = Label("Title", t);
		s.coins = Coins(t);
		// Tab order follows the five part keys; each key is both the button name suffix and its
		// label key.
		s.tabs = new[] { "bodies", "tails", "wings", "engines", "engineCovers" }.Select(key => (RectTransform)Btn("tab_" + key, t, key).transform).ToArray();
		s.shopList = Ui<ShopListController>("shopList", t);
		Scroll(s.shopList.transform);
		s.preview = Preview(t);
		s.info = Ui<PlaneInfoController>("info", t);
		s.info.hp = Label("hp", s.info.transform);
		s.info.speed = Label("speed", s.info.transform);
		s.info.rotation = Label("rotation", s.info.transform);
		s.info.ammo = Label("ammo", s.info.transform);
		s.info.shootSpeed = Label("shootSpeed", s.info.transform);
		Btn("GoMoneyShop", t, "coin_shop");
		return s;
	}

	static ShopMoneyScreenController ShopMoneyScreen(Transform canvas)
	{
		var s = Off(Ui<ShopMoneyScreenController>("ShopMoneyScreen", canvas));
		Label("title", s.transform, "coin_shop", LocalizeText.Style.Uppercase);
		s.coins = Coins(s.transform);
		s.shopList = Ui<ShopMoneyListController>("shopList", s.transform);
		Scroll(s.shopList.transform);
		Btn("Back", s.transform, "back");
		return s;
	}

	static DailyBonusController DailyBonusWindow(Transform canvas)
	{
		var w = Off(Ui<DailyBonusController>("DailyBonusWindow", canvas));
		Img("shade", w.transform, "shade").gameObject.AddComponent<FadeIn>();
		w.panel = Ui("panel", w.transform);
		Transform p = w.panel.transform;
		Label("header", p, "daily_bonus", LocalizeText.Style.Uppercase);
		w.title = Label("title", p);
		w.icon = Img("icon", p);
		w.days = Ui<DaysController>("days", p);
		// The window and its days share one coins sprite.
		w.days.coinsSprite = w.coinsSprite = Art("coins");
		// Five days, named day1 to day5, each with icon, label, taken check and today marker.
		w.days.days = Enumerable.Range(1, 5).Select(i => {
			Transform day = Ui("day" + i, w.days.transform).transform;
			return new DaysController.Day {
				icon = Img("icon", day), label = Label("label", day),
				taken = Img("taken", day, "check").gameObject, today = Img("today", day, "today").gameObject
			};
		}).ToArray();
		w.button = Btn("PickUp", p, "pick_up").gameObject;
		w.closeButton = Btn("HideWindow", p, null, "close").gameObject;
		w.timer = Label("timer", p);
		return w;
	}

	/// <summary>The player's coins, counted to each new value.</summary>
	static Counter Coins(Transform parent)
	{
		// The same object carries the counter and the coins text binding.
		var coins = Label("coins", parent).gameObject.AddComponent<Counter>();
		coins.gameObject.AddComponent<PlayerInfoText>().param = PlayerInfo.Param.Coins;
		return coins;
	}

	static PlanePreviewController Preview(Transform parent)
	{
		var preview = Ui<PlanePreviewController>("preview", parent);
		Transform t = preview.transform;
		preview.wings = Img("wings", t);
		preview.body = Img("body", t);
		preview.tail = Img("tail", t);
		preview.engine = Img("engine", t);
		preview.engineCover = Img("engineCover", t);
		preview.cabin = Img("cabin", t);
		preview.propeller = Img("propeller", t);
		return preview;
	}

	static MissionListController MissionList(Transform parent)
	{
		var list = Ui<MissionListController>("missionList", parent);
		Scroll(list.transform);
		return list;
	}

	/// <summary>
	/// The scroll's content is a new child, so anything listed goes under "content", not under
	/// "scroll".
	/// </summary>
	static ScrollRect Scroll(Transform parent)
	{
		var scroll = Ui<ScrollRect>("scroll", parent);
		scroll.content = (RectTransform)Ui("content", scroll.transform).transform;
		return scroll;
	}
}
