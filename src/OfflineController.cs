/*
 * Runs a match against a local server emulator instead of the network. CreateGame starts the
 * emulator and shows a wait panel. The first room update, arriving while no game is on, connects
 * GameController's outbound delegates to emulator calls and starts both the game and the bots.
 * Later updates pass snapshots on to both of them. Close stops everything and disconnects the
 * delegates.
 */
using System;
using UnityEngine;

public class OfflineController : MonoBehaviour
{
    public GameController GameController;
    public WaitPanel WaitPanel;
    public OfflineServerEmulator ServerEmulator;
    public BotController BotController;

    private int _activePlayers;

    public void CreateGame()
    {
        StopAllCoroutines();

        ServerEmulator.OnUpdate = OnRoomUpdate;
        GameController.PlayerID = "player";
        // The integer Random.Range excludes 6, so the player count is 3, 4 or 5. The local player
        // always gets the ID "player".
        ServerEmulator.CreateGame(UnityEngine.Random.Range(3,6), GameController.Nickname, GameController.PlayerID);
        WaitPanel.Show("loading", null);
    }

    public void Close()
    {
        StopAllCoroutines();
        CancelInvoke();
        BotController.GameStop();
        ServerEmulator.Stop();
        GameController.OnPlayerControlVelocityChange = null;
        GameController.OnPlayerShoot = null;
        GameController.GetRoomParamsDelegate = null;
        GameController.GetStatisticsDelegate = null;
        GameController.GetPlayerParamsDelegate = null;
        WaitPanel.Hide();
    }

    public void OnRoomUpdate(PlaneData[] planes, BulletData[] bullets, float time)
    {
        if (!GameController.GameOn)
        {
            WaitPanel.Hide();
            // The delegates must be assigned before GameStart, because GameStart calls them right
            // away for player and room params.
            GameController.OnPlayerControlVelocityChange = SendPlayerControlVelocity;
            GameController.OnPlayerShoot = SendPlayerShoot;
            GameController.GetRoomParamsDelegate = GetRoomParams;
            GameController.GetStatisticsDelegate = GetStatistics;
            GameController.GetPlayerParamsDelegate = GetPlayerParams;
            GameController.GameStart(planes, time);
            BotController.GameStart(planes, ServerEmulator.GetWorldParams());
            CancelInvoke();
            StopAllCoroutines();
        }
        else
        {
            GameController.RefreshData(planes, bullets, time);
            BotController.RefreshData(planes);
        }
    }

    public void SendPlayerControlVelocity(Vector2 velocity)
    {
        ServerEmulator.SetVelocity(GameController.PlayerID, velocity);
    }

    public void SendPlayerShoot(Vector2 position, Vector2 velocity, float damage, float speed)
    {
        ServerEmulator.ShootBullet(GameController.PlayerID, position, velocity, damage, speed);
    }

    public void GetRoomParams()
    {
        GameController.GetRoomParams(ServerEmulator.GetWorldParams());
    }

    public void GetStatistics()
    {
        GameController.RefreshStat(ServerEmulator.GetStatistics());
    }

    /// <summary>
    /// The values sent are ignored here. The emulator's own stored player params are returned.
    /// </summary>
    public void GetPlayerParams(string plane, float maxHp, float speedKoef)
    {
        GameController.SetPlayerParams(ServerEmulator.GetPlayerParamses());
    }
}
