/*
 * Runs one match on the client. Play readies the map, timer and scoreboard, and PlayOnline or
 * PlayOffline then starts a transport controller. That controller calls GameStart with the first
 * snapshot, RefreshData with each later one and GetRoomParams, SetPlayerParams and RefreshStat
 * with its answers. Player input and requests go back out through the public delegates, which the
 * transport assigns. Between snapshots FixedUpdate moves planes and bullets by the elapsed time.
 * After start and after a respawn, WaitVelocity blocks steering and shooting until the server has
 * echoed the player's velocity 20 times in a row. GameStop closes the transport and clears the
 * factories.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Outbound hooks set by the active transport. Each one is null-checked before it is called, so
    /// while none is assigned, input and requests are dropped.
    /// </summary>
    public Action<Vector2> OnPlayerControlVelocityChange;
    public Action<Vector2, Vector2, float, float> OnPlayerShoot;
    public Action<string, float, float> GetPlayerParamsDelegate;
    public Action GetRoomParamsDelegate;
    public Action GetStatisticsDelegate;

    public OnlineController OnlineController;
    public OfflineController OfflineController;
    public PlayerPlaneControl PlayerPlaneControl;

    /// <summary>
    /// Set by the transport before the first snapshot. GameStart and RefreshData use it to find the
    /// local plane, and MatchStat uses it to spot the local player's kills.
    /// </summary>
    public string PlayerID;
    public string Nickname;

    public PlaneController PlayerControl { get; private set; }
    public bool TimeOver { get; private set; }
    public int PlayerCount { get; private set; }
    public bool GameOn
    {
        get { return _gameOn; }
    }
    public WorldParams WorldParams;
    public bool isOnline { get; private set; }

    private float _time;
    /// <summary>
    /// Wall-clock time of the last snapshot or extrapolation step. FixedUpdate moves objects
    /// forward by the time since this stamp.
    /// </summary>
    private DateTime _lastDataUpdate;
    private bool _gameOn;
    /// <summary>
    /// Only GetRoomParams sets this. Until it is set, FixedUpdate, steering and shooting do
    /// nothing.
    /// </summary>
    private bool _roomInitialized;

    private WaitVelocity _waitVelocity;

    void Awake()
    {
        instance = this;
    }

    public static GameController instance { get; private set; }

    void Start()
    {
    }

    public void GameStart(PlaneData[] players, float time)
    {
        if (players == null)
        {
            Debug.LogError("GameStart whith NULL players");
            return;
        }

        // If the time is already zero or less, SetTime calls GameStop while _gameOn is still
        // false. That sends the menu back to its menu screen, and the return here skips all setup.
        SetTime(time);
        if (TimeOver)
            return;
        MapController.instance.StartGame();
        PlayerCount = 0;
        PlaneFactory.instance.RefreshPlanes(players);
        _lastDataUpdate = DateTime.Now;
        PlayerControl = PlaneFactory.instance.GetPlane(PlayerID);
        // Steering locks here until the server reports the plane's current velocity back.
        _waitVelocity = new WaitVelocity(this);
        _waitVelocity.Set(PlayerControl.Velocity);

        GetPlayerParams();

        GameScreenController.instance.InitControls();
        WeaponFactory.instance.Clear();
        _gameOn = true;

        // The answer comes back through GetRoomParams, which sets _roomInitialized. The offline
        // transport answers inside this call.
        if (GetRoomParamsDelegate != null)
            GetRoomParamsDelegate();

        StartCoroutine("RefreshStatCoroutine");
    }

    public void GetRoomParams(WorldParams worldParams)
    {
        WorldParams = worldParams;
        MapController.SetMapSize(worldParams.MinX, worldParams.MaxX, worldParams.MinY, worldParams.MaxY);
        PlayerPlaneControl.Init(this, WorldParams);
        _roomInitialized = true;
        Debug.Log("worldParams");
    }

    public void GameStop()
    {
        // The transport closes first, even when no match is running. For offline play, Close also
        // clears every outbound delegate.
        if(isOnline)
            OnlineController.Close(false);
        else
            OfflineController.Close();

        // A stop before any match started, such as from SetTime inside GameStart, only returns to
        // the menu.
        if (!_gameOn)
        {
            MenuController.instance.GoToScreen(typeof(MenuScreenController));
            return;
        }

        _gameOn = false;

        // A timeout raises timeIsUp and opens the finish screen. Any other stop just stops the
        // game screen.
        if (TimeOver)
        {
            MessageBus.Send(MessageBus.Params.timeIsUp, 0);
            GameScreenController.instance.OnGameFinished();
        }
        else
        {
            GameScreenController.instance.StopGame(false);
        }

        PlayerCount = 0;
        PlayerControl = null;

        WeaponFactory.instance.Clear();
        PlaneFactory.instance.Clear();

        PlayerPlaneControl.Stop();
    }

    public void GameChoose()
    {
        if (TimeOver)
            return;

        GameStop();
    }

    public void PlayOnline()
    {
        Play();

        isOnline = true; 
        OnlineController.Connect();
    }

    public void PlayOffline()
    {
        Play();

        isOnline = false;
        OfflineController.CreateGame();
    }

    public void Play()
    {
        Nickname = PlayerInfo.GetNickname();

        MapController.instance.GenerateMap();
        TimeOver = false;

        if (MatchStat.instance != null)
        {
            MatchStat.instance.Clear();
        }

        GameScreenController.instance.StartGame();
    }

    /// <summary>
    /// A time of zero or less shows 0 on the timer, sets TimeOver and stops the game. TimeOver
    /// stays true until Play resets it.
    /// </summary>
    public void SetTime(float time)
    {
        _time = time;
        if (_time > 0)
        {
            GameScreenController.instance.SetTime(time);
        }
        else
        {
            GameScreenController.instance.SetTime(0);
            TimeOver = true;
            GameStop();
        }
    }

    public void RefreshData(PlaneData[] players, BulletData[] bullets, float time)
    {
        // A snapshot whose time has run out has already stopped the game in SetTime.
        SetTime(time);
        if (TimeOver)
            return;
        PlaneFactory.instance.RefreshPlanes(players);
        // While steering is locked, the local plane's velocity in each snapshot is checked against
        // the target.
        if (_waitVelocity.Wait)
        {
            _waitVelocity.Check(players.First(x => x.ID == PlayerID).Velocity);
        }
        WeaponFactory.instance.RefreshBullets(bullets);
        _lastDataUpdate = DateTime.Now;
    }

    public void PlayerRessurect()
    {
        _waitVelocity.Set(PlayerControl.Velocity);
    }

    /// <summary>
    /// Objects move by the wall-clock seconds since the last stamp, for example 0.02 s after the
    /// previous step. Resetting the stamp keeps the next step from counting that time twice.
    /// </summary>
    void FixedUpdate()
    {
        if (GameOn && _roomInitialized)
        {
            PlaneFactory.instance.RefreshPlanes((float)(DateTime.Now - _lastDataUpdate).TotalSeconds);
            WeaponFactory.instance.RefreshBullets((float)(DateTime.Now - _lastDataUpdate).TotalSeconds);
            _lastDataUpdate = DateTime.Now;
        }
    }

    public void SetPlayerControlVelocity(Vector2 velocity)
    {
        // The local plane takes the new velocity first, and the velocity the plane actually has
        // afterwards is what gets sent out.
        if(!GameOn || !_roomInitialized || _waitVelocity.Wait)
            return;

        PlayerControl.SetVelocity(velocity);

        if (OnPlayerControlVelocityChange != null)
            OnPlayerControlVelocityChange(PlayerControl.Velocity);
    }

    public void Shoot(float damage, float speed)
    {
        // Shots need a live local plane and an unlocked velocity. The gun position and the plane's
        // velocity travel with the damage and speed.
        if (!GameOn || !_roomInitialized || PlayerControl.isDead || _waitVelocity.Wait)
            return;

        if (OnPlayerShoot != null)
            OnPlayerShoot((Vector2)PlayerControl.gunPosition.position, PlayerControl.Velocity, damage, speed);
    }

    /// <summary>
    /// Waits 0.5 s, resets the scoreboard view, then asks for statistics every 0.5 s until GameOn
    /// turns false.
    /// </summary>
    IEnumerator RefreshStatCoroutine()
    {
        WaitForSeconds interval = new WaitForSeconds(0.5f);
        
        yield return interval;

        MatchStat.instance.StartGame();

        while (GameOn)
        {
            if (GetStatisticsDelegate != null)
                GetStatisticsDelegate();

            yield return interval;
        }
    }

    public void RefreshStat(Statistic[] stat)
    {
        if(!GameOn)
            return;

        MatchStat.instance.RefreshStats(stat);
    }

    public void GetPlayerParams()
    {
        if (GetPlayerParamsDelegate != null)
            GetPlayerParamsDelegate(PlayerInfo.GetPlane().GetShortStringData(), PlayerInfo.GetPlane().health, PlayerInfo.GetPlane().speedCoeff);

        Debug.Log("Send Plane: " + PlayerInfo.GetPlane().GetIntData());
    }

    public void SetPlayerParams(PlayerParams[] data)
    {
        PlaneFactory.instance.RefreshParams(data);
        Debug.Log("Get Plane: " + data[0].Plane);
    }

    /// <summary>
    /// Holds back player input until the server agrees with a target velocity. Set starts the wait,
    /// and each snapshot goes through Check.
    /// </summary>
    private class WaitVelocity
    {
        public bool Wait;
        public int Count;
        public Vector2 Target;

        private const int _maxCount = 20;
        private GameController _gameController;

        public WaitVelocity(GameController gameController)
        {
            _gameController = gameController;
        }

        public void Set(Vector2 target)
        {
            Target = target;
            Wait = true;
            Count = 0;
            Debug.Log("WaitVelocity: " + Target);
        }

        /// <summary>
        /// Twenty matching snapshots in a row release the lock. For example, 19 matches followed by
        /// one mismatch start the count again from 0, and the mismatch also reapplies the target
        /// locally and resends it.
        /// </summary>
        public void Check(Vector2 velocity)
        {
            if (velocity == Target)
            {
                Count++;
                if(Count == _maxCount)
                    Wait = false;
            }
            else
            {
                Count = 0;
                _gameController.PlayerControl.SetVelocity(Target);

                if (_gameController.OnPlayerControlVelocityChange != null)
                    _gameController.OnPlayerControlVelocityChange(Target);
            }
        }
    }
}

/// <summary>
/// One plane's state in a snapshot. ID is matched against PlayerID and the Statistic IDs.
/// </summary>
public class PlaneData
{
    public string ID;
    public string Name;
    public Vector2 Position;
    public Vector2 Velocity;
    public float Speed;
    public float Health;
    public bool Dead;
    public int TeamID;
    public bool PlayerControl;
    public bool IsBot;
}

public class BulletData
{
    public int ID;
    public Vector2 Position;
    public Vector2 Velocity;
    public float Speed;
    public int TeamID;
    public float Damage;
    public string Owner;
}

/// <summary>
/// Room settings. The bounds become MapController.MapRect through GetRoomParams.
/// </summary>
public class WorldParams
{
    public float MinX;
    public float MaxX;
    public float MinY;
    public float MaxY;

    public float RotateSpeed;
    public float LineSpeed;

    public float BulletSpeed;
    public float BulletBaseDamage;
    public float BulletBaseShootDelay;
}

/// <summary>
/// One player's cumulative counters, matched to planes by ID in MatchStat.RefreshStats.
/// </summary>
public class Statistic
{
    public string ID;
    public int Kill;
    public int Death;
    public int Hit;
}
