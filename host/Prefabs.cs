using System;
using UnityEngine;
using UnityEngine.UI;
using Dordevel.UI;
using static Build;

/// <summary>
/// The prefabs that the scripts load with Resources.Load, built in code and registered under their paths.
/// </summary>
static class Prefabs
{
	/// <summary>
	/// Each path here must match a Resources.Load path used by the scripts, for example
	/// "UI/EnemyPointer" in GameScene.
	/// </summary>
	public static void Register()
	{
		EngineLoop.BuildPrefab("BotPlane", BotPlane);
		EngineLoop.BuildPrefab("SpawnEffect", () => Obj("SpawnEffect", null, typeof(ParticleSystem)));
		EngineLoop.BuildPrefab("Bullet", Bullet);
		// One prefab per ExplosionType, named "Explosion" plus the enum name. The foreach variable
		// is fresh each pass, so every lambda keeps its own type.
		foreach (ExplosionController.ExplosionType type in Enum.GetValues(typeof(ExplosionController.ExplosionType)))
			EngineLoop.BuildPrefab("Explosion" + type, () => Sprite2D("Explosion" + type, null, "explosion").gameObject.AddComponent<ExplosionController>().gameObject);
		EngineLoop.BuildPrefab("UI/ScreenText", () => Ui("ScreenText", null, typeof(Text), typeof(ScreenText)));
		EngineLoop.BuildPrefab("UI/EnemyPointer", () => Img("EnemyPointer", null, "enemy_pointer").gameObject.AddComponent<EnemyPointer>().gameObject);
		EngineLoop.BuildPrefab("UI/ShopItem", ShopItem);
		EngineLoop.BuildPrefab("UI/ShopMoneyItem", ShopMoneyItem);
		EngineLoop.BuildPrefab("UI/MissionItem", MissionItem);
		EngineLoop.BuildPrefab("UI/Popup", Popup);
		EngineLoop.BuildPrefab("UI/SettingsWindow", SettingsWindow);
		EngineLoop.BuildPrefab("UI/NoMoneyWindow", NoMoneyWindow);
	}

	/// <summary>
	/// A null sprite name leaves the renderer empty, for parts whose sprite is set later.
	/// </summary>
	static SpriteRenderer Sprite2D(string name, Transform parent, string sprite = null)
	{
		var renderer = Obj(name, parent).AddComponent<SpriteRenderer>();
		renderer.sprite = sprite == null ? null : Art(sprite);
		return renderer;
	}

	static GameObject BotPlane()
	{
		var plane = Obj("BotPlane", null).AddComponent<PlaneController>();
		Transform t = plane.transform;
		// Each plane part is a sprite child of the plane with its own PlanePartController.
		Func<string, PlanePartController> part = name => Sprite2D(name, t).gameObject.AddComponent<PlanePartController>();
		plane.body = part("body");
		plane.tail = part("tail");
		plane.engine = part("engine");
		plane.engineCover = part("engineCover");
		plane.wings = part("wings");
		plane.cabin = part("cabin");
		plane.smokeBack = Obj("smokeBack", t, typeof(ParticleSystem));
		plane.smokeEngine = Obj("smokeEngine", t, typeof(ParticleSystem));
		plane.playerFlag = Sprite2D("playerFlag", t, "player_flag").gameObject;
		plane.NameField = Obj("NameField", t, typeof(MeshRenderer)).AddComponent<TextMesh>();
		plane.gunPosition = Obj("gunPosition", t).transform;
		// Shots start 0.6 units ahead of the plane along its local x axis.
		plane.gunPosition.localPosition = new Vector3(0.6f, 0f, 0f);
		plane.gameObject.AddComponent<PlaneFalling>();
		var visual = plane.gameObject.AddComponent<PlaneVisual>();
		visual.propeller = Sprite2D("propeller", t).gameObject.AddComponent<Propeller>();
		// The target lock marker starts hidden.
		visual.targetLock = Off(Sprite2D("targetLock", t, "target_lock").gameObject);
		return plane.gameObject;
	}

	static GameObject Bullet()
	{
		var bullet = Sprite2D("Bullet", null, "bullet").gameObject.AddComponent<BulletController>();
		bullet.gameObject.AddComponent<LaserAnimationEnds>().bullet = bullet;
		return bullet.gameObject;
	}

	static GameObject ShopItem()
	{
		// The CanvasGroup sits on the item root next to its Image.
		var item = Ui("ShopItem", null, typeof(Image), typeof(CanvasGroup)).AddComponent<ShopItemController>();
		Transform t = item.transform;
		item.icon = Img("icon", t);
		item.title = Label("title", t);
		// The buy button has no label key; its text is the price label placed inside it.
		item.buyButton = Btn("Buy", t, null);
		item.price = Label("price", item.buyButton.transform);
		item.equipButton = Btn("Equip", t, "equip");
		item.equipped = Label("equipped", t, "equipped").gameObject;
		item.locked = Img("locked", t, "lock").gameObject;
		return item.gameObject;
	}

	static GameObject ShopMoneyItem()
	{
		var item = Ui("ShopMoneyItem", null, typeof(Image)).AddComponent<ShopMoneyItemController>();
		Transform t = item.transform;
		item.title = Label("title", t);
		item.coins = Label("coins", t);
		item.buyButton = Btn("Buy", t, null);
		item.price = Label("price", item.buyButton.transform);
		item.videoButton = Btn("Video", t, "watch_video");
		return item.gameObject;
	}

	static GameObject MissionItem()
	{
		var item = Ui("MissionItem", null, typeof(Image)).AddComponent<MissionItemController>();
		Transform t = item.transform;
		item.icon = Img("icon", t);
		item.title = Label("title", t);
		item.RewardText = Label("RewardText", t);
		item.complete = Label("complete", t, "completed", LocalizeText.Style.Uppercase).gameObject;
		item.complete.AddComponent<Animator>();
		// The skip button uses the coin icon layout below.
		item.skipButton = IconButton("Skip", t);
		return item.gameObject;
	}

	/// <summary>A button with a label, an icon and a value, as ButtonWithIcon lays them out.</summary>
	static ButtonWithIcon IconButton(string name, Transform parent)
	{
		GameObject go = Btn(name, parent, null).gameObject;
		// The button is 240 x 80 with a 40 x 40 coin icon between label and value.
		Size(go.transform, 240, 80);
		var button = go.AddComponent<ButtonWithIcon>();
		button.label = Label("label", go.transform);
		button.icon = Img("icon", go.transform, "coin");
		Size(button.icon, 40, 40);
		button.value = Label("value", go.transform);
		return button;
	}

	static GameObject Popup()
	{
		var popup = Ui("Popup", null).AddComponent<Popup>();
		Img("background", popup.transform, "shade").gameObject.AddComponent<FadeIn>();
		popup.panel = Ui("panel", popup.transform);
		Transform t = popup.panel.transform;
		Size(t, 600, 400);
		popup.title = Label("title", t);
		popup.text = Label("text", t);
		popup.button1 = IconButton("button1", t);
		popup.button2 = IconButton("button2", t);
		popup.closeButton = Btn("close", t, null, "close").gameObject;
		return popup.gameObject;
	}

	static GameObject SettingsWindow()
	{
		var window = Ui("SettingsWindow", null).AddComponent<SettingsWindow>();
		Transform t = window.transform;
		Img("background", t, "shade").gameObject.AddComponent<FadeIn>();
		Label("title", t, "settings", LocalizeText.Style.Uppercase);
		window.SoundIcon = Btn("SoundClick", t, "sound").GetComponent<Image>();
		window.MusicIcon = Btn("MusicClick", t, "music").GetComponent<Image>();
		window.SoundOn = Art("sound_on");
		window.SoundOff = Art("sound_off");
		window.MusicOn = Art("music_on");
		window.MusicOff = Art("music_off");
		Btn("MoreGames", t, "more_games");
		Btn("Hide", t, null, "close");
		return window.gameObject;
	}

	static GameObject NoMoneyWindow()
	{
		var window = Ui("NoMoneyWindow", null).AddComponent<NoMoneyWindow>();
		Transform t = window.transform;
		Img("background", t, "shade").gameObject.AddComponent<FadeIn>();
		window.HeadText = Label("HeadText", t, "no_money", LocalizeText.Style.Uppercase);
		window.Message = Label("Message", t, "no_money_text");
		Btn("MoneyShop", t, "coin_shop");
		Btn("Hide", t, null, "close");
		return window.gameObject;
	}
}
