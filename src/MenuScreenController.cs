/*
 * Main menu screen. Show switches from fight music to menu music and stops any running match
 * through GameScreenController. It then banks that match's stats once, shows accumulated round
 * results and earn-mission checks when a match has ever been set up, and refreshes the plane
 * preview and level slider. It also shows at most one ad. The play buttons put GameController into
 * online or offline mode and give GameScreenController a match info with the chosen connection
 * type. They then route through the pause screen to the game screen.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class MenuScreenController : IScreenController
{
    public GameObject buttonOnline;
    public GameObject roundResults;
    public GameObject offerPanel;
    public GameObject inputPanel;
    public Text title;
    public Text playButtonText;
    public Text killsResult;
    public Text deathsResult;
    public Text coinsResult;
    public Text ratingResult;
    public Text winsResult;
    public PlanePreviewController preview;
    public PlayerInfoSlider expSlider;
    public Text nickname;
    public DailyBonusController dailyBonusWindow;
    public TutorialController PlaneNameTutorial;
    private static MenuScreenController m_Instance = null;
    
    public bool Active
    {
        get
        {
            return isVisibled;
        }
    }
    
    public static MenuScreenController instance
    {
        get
        {
            if (m_Instance == null) {
                m_Instance = FindObjectOfType<MenuScreenController>();
            }
            return m_Instance;
        }
    }

    public override void OnAppears()
    {
        
    }
    
    public override void Show()
    {
        base.Show();
        
        SoundManager.Play("menu_music", true, false);
        SoundManager.Stop("fight_music");

        PlaneNameTutorial.Show();

        if (m_Instance == null) {
            m_Instance = FindObjectOfType<MenuScreenController>();
        }
        
        nickname.text = PlayerInfo.GetNickname();
        inputPanel.SetActive(false);
        // StopGame runs before SaveStats so the game-finished analytics and cleanup happen first.
        // SaveStats adds coins, deaths and kills to the result totals only once, because its flag
        // resets only when the game screen is shown again.
        GameScreenController.instance.StopGame();
        MenuController.instance.ClearStack();
        GameScreenController.instance.SaveStats();
        // matchInfo stays null until the game screen first starts a game, which creates a default
        // one, so a fresh launch shows the offer panel instead of results.
        bool showRoundResults = GameScreenController.instance.matchInfo != null;
        if (showRoundResults) {
            // These labels show running totals from PlayerInfo, which SaveStats grows after each
            // match, not the figures of the last match alone.
            killsResult.text = PlayerInfo.Get(PlayerInfo.Param.KillsResult).ToString();
            deathsResult.text = PlayerInfo.Get(PlayerInfo.Param.DeathsResult).ToString();
            coinsResult.text = PlayerInfo.Get(PlayerInfo.Param.CoinsResult).ToString();
            ratingResult.text = PlayerInfo.Get(PlayerInfo.Param.Rating).ToString();
            winsResult.text = PlayerInfo.Get(PlayerInfo.Param.WinsCount) + "/" + PlayerInfo.Get(PlayerInfo.Param.GamesCount);
            // The earn mission is picked by the last match's connection type and checked against
            // the coins collected in that match.
            if (GameScreenController.instance.matchInfo.connectionType == MatchInfo.ConnectionType.Offline) {
                if (Missions.GetByTitle("mission_offline_earn").CheckMission(GameScreenController.instance.matchInfo.statCoinsCollected)) {
                    Missions.SetCompleted("mission_offline_earn");
                }
            } else {
                if (Missions.GetByTitle("mission_online_earn").CheckMission(GameScreenController.instance.matchInfo.statCoinsCollected)) {
                    Missions.SetCompleted("mission_online_earn");
                }
            }
        }

        // The results panel and the offer panel are mutually exclusive.
        roundResults.SetActive(showRoundResults);
        offerPanel.SetActive(!showRoundResults);

        preview.RefreshPlane(PlayerInfo.GetPlane(), true);
        InitLevelSlider();
        // Only one ad per Show: the Dordevel ad wins when ready, AdMob is the fallback, and if
        // neither is loaded nothing is shown.
        if (Dordevel.DordevelAds.isAdReady) {
            Dordevel.DordevelAds.ShowAd();
        } else if (Dordevel.Advertisement.AdmobAdvertisments.instance.IsLoaded()) {
            Dordevel.Advertisement.AdmobAdvertisments.instance.Show();
        }
        
        if (!MapController.instance.isPrepairing){
            MapController.instance.StartGamePrepareAnimation();
        }
    }

    /// <summary>
    /// Kept static and built once on first use, so every ShowLeaderboard call passes the same
    /// callback.
    /// </summary>
    private static Action<bool> showLeaderboardOnSignIn;

    public void ShowLeaderboard()
    {
        ILocalUser lu = Social.localUser;
        if (showLeaderboardOnSignIn == null) {
            showLeaderboardOnSignIn = success => {
                if (success) {
                    Social.ShowLeaderboardUI();
                }
            };
        }
        // Authentication is requested on every call, and the leaderboard UI opens only when the
        // callback reports success.
        lu.Authenticate(showLeaderboardOnSignIn);
    }

    public void ChangeNickname()
    {
        inputPanel.SetActive(true);
        // The nickname tutorial advances only while it is active, so opening the input panel
        // outside the tutorial leaves its state unchanged.
        if (PlaneNameTutorial.Active) {
            PlaneNameTutorial.NextStep();
        }
    }

    public override void OnDissappears()
    {
    }

    /// <summary>
    /// The slider spans from the current level's threshold to the next level's. At the top level,
    /// where nextLevel is null, it spans from the previous level to the current one, so the range
    /// is never empty. For example, with thresholds 100 and 250 and 120 experience, the slider runs
    /// from 100 to 250.
    /// </summary>
    private void InitLevelSlider()
    {
        PlayerLevels.LevelInfo nextLevel = PlayerLevels.GetNextLevel((long) PlayerInfo.Get(PlayerInfo.Param.Experience));
        PlayerLevels.LevelInfo level = PlayerLevels.GetLevel((long) PlayerInfo.Get(PlayerInfo.Param.Experience));
        PlayerLevels.LevelInfo prevLevel = PlayerLevels.GetPrevLevel((long) PlayerInfo.Get(PlayerInfo.Param.Experience));
        if (nextLevel != null) {
            expSlider.SetMinValue(level.exp);
            expSlider.SetMaxValue(nextLevel.exp);
        } else {
            expSlider.SetMinValue(prevLevel.exp);
            expSlider.SetMaxValue(level.exp);
        }

    }

    public void ButtonShop()
    {
        Analytics.LogEvent("button_shop", null);
        MenuController.instance.GoToScreen(typeof(ShopScreenController));
    }

    /// <summary>
    /// Uses the same pause-then-game navigation sequence as ButtonPlay.
    /// </summary>
    public void ButtonPlayAgain()
    {
        MenuController.instance.GoToScreen(typeof(PauseScreenController));
        MenuController.instance.GoToScreen(typeof(GameScreenController));
    }
    
    public void ButtonPlayOnline()
    {
        ButtonPlay(MatchInfo.ConnectionType.Online);
    }

    public void ButtonPlayOffline()
    {
        ButtonPlay(MatchInfo.ConnectionType.Offline);
    }

    public void ButtonMissions()
    {
        Analytics.LogEvent("button_missions", null);
        MenuController.instance.GoToScreen(typeof(MissionsScreenController));
    }

    public void ButtonDailyBonus()
    {
        Analytics.LogEvent("button_daily_bonus", null);
        dailyBonusWindow.Show(true, false);
    }
    
    public void ButtonPlay(MatchInfo.ConnectionType type)
    {
        Analytics.LogEvent("button_play", new Dictionary<string, object> {
            {"type", type.ToString()}
        });
        if (type == MatchInfo.ConnectionType.Online) {
            GameController.instance.PlayOnline();
        } else {
            GameController.instance.PlayOffline();
        }
        // An existing match info is reused and only its connection type is overwritten. A default
        // one is created when none exists, and the game screen's StartGame keeps whatever non-null
        // info it finds.
        MatchInfo matchInfo = GameScreenController.instance.matchInfo;
        if (matchInfo == null) {
            matchInfo = new MatchInfo().Default();
        }
        matchInfo.SetConnectionType(type);
        GameScreenController.instance.SetMatchInfo(matchInfo);
        MenuController.instance.GoToScreen(typeof(PauseScreenController));
        MenuController.instance.GoToScreen(typeof(GameScreenController));
    }

    public void ButtonMoreGames()
    {
        Analytics.LogEvent("button_more_games", null);
        Application.OpenURL("market://search?q=pub:CyteTix");
    }

    public void Settings()
    {
        SettingsWindow.Show();
    }
}
