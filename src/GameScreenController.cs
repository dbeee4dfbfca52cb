using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Dordevel.UI;
#if UNITY_IOS
using UnityEngine.Purchasing;
#endif
using Dordevel.Advertisement;


public class GameScreenController : IScreenController, IPointerDownHandler, IPointerUpHandler
{
    public long experienceAtGameStart { get; private set; }
    public int coinsAtGameStart { get; private set; }
    public int planesDestroyed { get; private set; }
    public int partsDestroyed { get; private set; }
    public int bonusesPicked { get; private set; }
    public int gameId { get; private set; }
    public float lastNetworkRating { get; private set; }
    private int killExtra = 0;
    
    private Coroutine startCoroutine;
    
    public Text timer;
    public Text countdownTimer;

    public GameObject syncWindow;
    public GameObject startingWindow;
    public GameObject dailyBonusWindow;
    public GameObject tapToStart;
    public GameObject menuButton;
    public GameObject leftPanel;
    public GameObject screenTexts;
    public GameObject pauseButton;
    public GameObject pointerPrefab;
    public LoseWindowController loseWindow;
    public WinWindowController winWindow;
    public Joystick joystick;
    public PlayerInfoSlider expSlider;
    public InfoSlider healthSlider;
    public Transform pointers;
    public Image extraShotIcon;
    public Image fader;
    public Text extraShotLabel;
    public Sprite[] weaponIcons;
    public EnemyInfoController enemyInfo;

    public int mgShots { get; private set; }
    public int atAim { get; private set; }
    public Dictionary<string, int> extraShots { get; private set; }

    public MatchInfo matchInfo { get; private set; }
    
    private static GameScreenController m_Instance = null;

    private bool m_FirstLaunch = true;
    
    public static GameScreenController instance
    {
        get
        {
            if (m_Instance == null) {
				m_Instance = FindObjectOfType<GameScreenController>();
			}
			return m_Instance;
        }
    }
    
    void Awake()
    {
        m_Instance = this;
        extraShots = new Dictionary<string, int>();
        MessageBus.OnParamChanged -= OnParamChangedValue;
        MessageBus.OnParamChanged += OnParamChangedValue;
        dailyBonusWindow.SetActive(true);
    }
    
    void Update() {

    }

    public override void Show()
    {
        base.Show();

        SoundManager.Play("fight_music", true, false);
        SoundManager.Stop("menu_music");

        _savedStats = false;
        
        ScreenText.PrepareTexts();
        syncWindow.SetActive(false);
        joystick.SetToZero();
        if (GameController.instance == null || !GameController.instance.GameOn) {
            StartGame();
            
            countdownTimer.gameObject.SetActive(false);
            enemyInfo.gameObject.SetActive(false);

            tapToStart.SetActive(false);
            if (m_FirstLaunch) {
                m_FirstLaunch = false;
                MenuController.instance.ClearStack();
                MenuController.instance.aimMessage.Reset();
                GoToStartMenu();
            }
        }
    }

    static bool m_IsFirstGameSession = true;
    
    public void SetTime(float time)
    {
        int t = Mathf.RoundToInt(time);
        timer.text = string.Format("{0:D2}:{1:D2}", t / 60, t % 60);
        if (t == 15) {
            timer.GetComponent<Animator>().Play("Timer_Low");
        }

        if (t <= 0) {
            timer.gameObject.SetActive(false);
        } else {
            timer.gameObject.SetActive(true);
        }
    }

    public void SetMatchInfo(MatchInfo info)
    {
        matchInfo = info;
    }
    /**
     * Запускает игру
     */
    public void StartGame()
    {
        gameObject.SetActive(true);
        if (GameController.instance != null && GameController.instance.GameOn) {
            StopGame();
        }
        Debug.Log("StartGameC...");
        MapController.instance.KillAnimations();
        loseWindow.gameObject.SetActive(false);
        winWindow.gameObject.SetActive(false);
        startCoroutine = null;
        startingWindow.SetActive(false);
        Debug.Log("StartGameC...done");

        InitLevelSlider();
        if (matchInfo == null) {
            matchInfo = new MatchInfo().Default().SetConnectionType(MatchInfo.ConnectionType.Offline);
        }
        ScreenText.HideAll();

        joystick.Disable();
        joystick.SetToZero();
        planesDestroyed = 0;
        partsDestroyed = 0;
        bonusesPicked = 0;
        mgShots = 0;
        atAim = 0;
        extraShots.Clear();
        experienceAtGameStart = (long)PlayerInfo.Get(PlayerInfo.Param.Experience);
        coinsAtGameStart = (int)PlayerInfo.Get(PlayerInfo.Param.Coins);
        killExtra = 0;
        Analytics.LogEvent("game_started", new Dictionary<string, object> {
            {"type", matchInfo.connectionType},
            {"level", Constants.CURRENT_LEVEL_TMP}
        });
        timer.GetComponent<Animator>().Play("Timer_Normal");
        if (showMissions != null) {
            StopCoroutine(showMissions);
        }
        showMissions = StartCoroutine(ShowMissions());

        pauseButton.SetActive(true);
    }

    private Coroutine showMissions;
    
    IEnumerator ShowMissions()
    {
        Missions.MissionInfo[] current = Missions.GetCurrent();
                
        foreach (var mission in current)
        {
            string mtitle = string.Format(Localizator.s(mission.title), (int)mission.GetValue());
            MenuController.instance.aimMessage.Show(string.Format(Localizator.s("current_mission"), mtitle), 5f, mission.GetSprite());
            yield return new WaitForSeconds(5f);
        }
    }

    public void ShowEnemyInfoTimer(PlaneController enemy, int time)
    {
        countdownTimer.gameObject.SetActive(false);
        enemyInfo.gameObject.SetActive(true);
        enemyInfo.Show(enemy, time);
        if (time < 0) {
            enemyInfo.gameObject.SetActive(false);
        }
    }

    public void SetCountdownTimer(int time)
    {
        enemyInfo.gameObject.SetActive(false);
        countdownTimer.gameObject.SetActive(true);
        countdownTimer.GetComponent<Animator>().Play("Countdown_Timer_Tick");
        countdownTimer.text = time.ToString();
    }

    private void InitLevelSlider()
    {
        long currentExp = (long) PlayerInfo.Get(PlayerInfo.Param.Experience);
        PlayerLevels.LevelInfo nextLevel = PlayerLevels.GetNextLevel(currentExp);
        PlayerLevels.LevelInfo level = PlayerLevels.GetLevel(currentExp);

        if (nextLevel != null) {
            expSlider.SetMinValue(level.exp);
            expSlider.SetMaxValue(nextLevel.exp);
        } else {
            expSlider.SetMinValue(PlayerLevels.GetPrevLevel(currentExp).exp);
            expSlider.SetMaxValue(level.exp);
        }
    }

    public void InitControls()
    {
        if (GameController.instance.PlayerControl != null) {
            healthSlider.SetMaxValue(PlayerInfo.GetPlane().health);
            MessageBus.Send(MessageBus.Params.playerHealth, GameController.instance.PlayerControl.health);
            foreach (var plane in FindObjectsOfType<PlaneController>())
                if (plane.TeamId != GameController.instance.PlayerControl.TeamId) Instantiate(pointerPrefab, pointers).GetComponent<EnemyPointer>().target = plane.transform;
        }
        MenuController.instance.aimMessage.Reset();
    }
    
    private void FirstLaunch()
    {
        tapToStart.SetActive(true);
        menuButton.SetActive(true);
        leftPanel.SetActive(false);
        pauseButton.SetActive(false);
        CameraController.instance.MoveCamera(false);
    }

    public void TappedOnStart()
    {
        m_IsFirstGameSession = false;
        tapToStart.SetActive(false);
        menuButton.SetActive(false);
        leftPanel.SetActive(true);
        if (matchInfo == null) {
            matchInfo = new MatchInfo().Default();
        }
        GameController.instance.PlayOffline();
        pauseButton.SetActive(true);
    }

    public void GoToStartMenu()
    {
        MenuController.instance.GoToScreen(typeof(MenuScreenController));
    }

    public override void Hide()
    {
        if (!GameController.instance.isOnline) {
            countdownTimer.gameObject.SetActive(false);
            enemyInfo.gameObject.SetActive(false);
        }
        base.Hide();
    }

    private bool _savedStats = false;
    
    public void SetStats()
    {
        if (GameController.instance.GameOn) {
            matchInfo.SetStats(MatchStat.instance.GetMyKills(),
                MatchStat.instance.GetMyDeaths(),
                (int)PlayerInfo.Get(PlayerInfo.Param.Coins) - coinsAtGameStart,
                planesDestroyed, 0);
        }
    }

    public void SaveStats()
    {
        if (!_savedStats) {
            PlayerInfo.Add(PlayerInfo.Param.CoinsResult, matchInfo.statCoinsCollected);
            PlayerInfo.Add(PlayerInfo.Param.DeathsResult, matchInfo.statDeaths);
            PlayerInfo.Add(PlayerInfo.Param.KillsResult, matchInfo.statKills);
            _savedStats = true;
        }
    }

    public void StopGame(bool isFinished = false)
    {
        pauseButton.SetActive(false);

        if (GameController.instance.GameOn) {
            var param = new Dictionary<string, object> {
                {"type", GameController.instance.isOnline ? "online" : "offline"},
                {"level", Constants.CURRENT_LEVEL_TMP},
                {"place", MatchStat.instance.GetMyPlace()},
                {"kills", MatchStat.instance.GetMyKills()},
                {"deaths", MatchStat.instance.GetMyDeaths()},
                {"mgShots", mgShots},
                {"atAim", atAim},
                {"isFinished", isFinished}
            };
            foreach (var shot in extraShots) {
                param.Add("extra_" + shot.Key, shot.Value);
            }
            Analytics.LogEvent("game_finished", param);
        }
        foreach (Transform t in pointers) {
            Destroy(t.gameObject);
        }
        ScreenText.HideAll();
        joystick.Disable();
        joystick.SetToZero();
        WeaponFactory.instance.Clear();
        PlaneFactory.instance.Clear();
        if (startCoroutine != null) {
            StopCoroutine(startCoroutine);
        }
    }
    
    public void Pause()
    {
        MenuController.instance.GoToScreen(typeof(PauseScreenController));
    }

    public override void OnAppears()
    {
    }

    public void Resync()
    {
        Debug.Log("Start Resync GameScreen");
    }
    
    public override void OnDissappears()
    {
        Time.timeScale = 1f;
    }

    public void OnPointerDown(PointerEventData data)
    {
        if (data.position.x > Screen.width / 2) return;
        joystick.Enable(data.position);
    }

    public void OnPointerUp(PointerEventData data)
    {
        joystick.Disable();
    }

    private void OnParamChangedValue(MessageBus.Params param, object value)
    {
        switch (param) {
            case MessageBus.Params.ammoChanged: {
                if (value is string) {
                    extraShotLabel.text = (string) value;
                }
            }
                break;
            case MessageBus.Params.weaponChanged: {
                if (value is int) {
                    if ((int) value > 0) {
                        extraShotIcon.sprite = weaponIcons[(int) value];
                        extraShotIcon.transform.parent.gameObject.SetActive(true);
                    } else {
                        extraShotIcon.transform.parent.gameObject.SetActive(false);
                    }
                }
            }
                break;
            case MessageBus.Params.levelUp: {
                    InitLevelSlider();
                    long currentExp = (long) PlayerInfo.Get(PlayerInfo.Param.Experience);
                    PlayerInfo.Add(PlayerInfo.Param.Coins, PlayerLevels.GetLevel(currentExp).money);
                    Analytics.LogEvent("level_up", new Dictionary<string, object> {
                        {"level", Constants.CURRENT_LEVEL_TMP}
                    });
                }
                break;
            case MessageBus.Params.partDestroyed: {
                    partsDestroyed += 1;
                }
                break;
            case MessageBus.Params.kill: {
                    planesDestroyed += 1;
                    if (GameController.instance.isOnline) {
                        PlayerInfo.Add(PlayerInfo.Param.PlanesDestroyedOnline, 1);
                        if (Missions.GetByTitle("mission_kill_online").CheckMission(planesDestroyed)) {
                            Missions.SetCompleted("mission_kill_online");
                        }
                    } else {
                        PlayerInfo.Add(PlayerInfo.Param.PlanesDestroyedOffline, 1);
                        if (Missions.GetByTitle("mission_kill_offline").CheckMission(planesDestroyed)) {
                            Missions.SetCompleted("mission_kill_offline");
                        }
                    }

                    if (value is bool && (bool) value) {
                        int killsFromExtraAllTime = (int) PlayerInfo.Add(PlayerInfo.Param.KillFromExtra);
                        Debug.Log("killFromExtraAlTime=" + killsFromExtraAllTime);
                        if (Missions.GetByTitle("mission_kill_extra").CheckMission(killsFromExtraAllTime)) {
                            Missions.SetCompleted("mission_kill_extra");
                        }
                    }
                }
                break;
            case MessageBus.Params.pickup: {
                    bonusesPicked += 1;
                    int bonusesPickedAllTime = (int) PlayerInfo.Add(PlayerInfo.Param.GetExtra);
                    Debug.Log("bonusesPickedAllTime=" + bonusesPickedAllTime);
                    if (Missions.GetByTitle("mission_get_extra").CheckMission(bonusesPickedAllTime)) {
                        Missions.SetCompleted("mission_get_extra");
                    }
                }
                break;
            case MessageBus.Params.timeIsUp: {
                    int currentCoins = (int) PlayerInfo.Get(PlayerInfo.Param.Coins);
                    planesDestroyed = MatchStat.instance.GetMyKills();
                    matchInfo.SetStats(MatchStat.instance.GetMyKills(),
                        MatchStat.instance.GetMyDeaths(),
                        currentCoins - coinsAtGameStart + (MatchStat.instance.GetMyPlace() == 1 && GameController.instance.isOnline ? 500 : 0),
                        planesDestroyed, 0);
                }
                break;
            case MessageBus.Params.mgShot: {
                    mgShots += 1;
                }
                break;
            case MessageBus.Params.atAim: {
                    atAim += 1;
                }
                break;
            case MessageBus.Params.extraShot: {
                    string key = value.ToString();
                    if (!extraShots.ContainsKey(key)) {
                        extraShots.Add(key,0);
                    }
                    extraShots[key]++;
                }
                break;
            case MessageBus.Params.deadHit:
            {
                ScreenText.Show("+" + 10, Color.white, (Vector3) value);
            }
                break;
        }

    }

    public void OnGameFinished()
    {
        OnGameFinished(false);
    }
    
    public void OnGameFinished(bool oponentLeave)
    {
        int curRating = (int) PlayerInfo.Get(PlayerInfo.Param.Rating);
        int place = oponentLeave ? 1 : MatchStat.instance.GetMyPlace();
        if (GameController.instance.isOnline) {
            if (place == 1) {
                Missions.SetCompleted("mission_win_online");
                lastNetworkRating = 5;
                PlayerInfo.Add(PlayerInfo.Param.WinsCount);
            } else {
                lastNetworkRating = 1;
            }
            PlayerInfo.Add(PlayerInfo.Param.Rating, lastNetworkRating);
            PlayerInfo.Add(PlayerInfo.Param.GamesCount);
        }
        if (place == 1) {
            SoundManager.Play("victory");
        } else {
            SoundManager.Play("defeat");
        }
        StopGame(true);
        ResultsScreenController.isShowed = false;
        if (!GameController.instance.isOnline) {
            ResultsScreenController.Won = place == 1;
                MenuController.instance.GoToScreen(typeof(ResultsScreenController));
        } else {
            if (place == 1) {
                loseWindow.gameObject.SetActive(false);
                winWindow.gameObject.SetActive(true);
                winWindow.Show(curRating, (int)lastNetworkRating, (int)PlayerInfo.Get(PlayerInfo.Param.WinsCount), (int)PlayerInfo.Get(PlayerInfo.Param.GamesCount), 500);
            } else {
                loseWindow.gameObject.SetActive(true);
                winWindow.gameObject.SetActive(false);
                loseWindow.Show(curRating, (int)lastNetworkRating, (int)PlayerInfo.Get(PlayerInfo.Param.WinsCount), (int)PlayerInfo.Get(PlayerInfo.Param.GamesCount));
            }
        }
    }
}
